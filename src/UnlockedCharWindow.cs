/*
 * Shows the character most recently unlocked. On entry it fades in the background colour and the
 * character sprite over the same duration, shows GameManager.lastUnlockedCharacter playing its
 * Idle state, and labels it with the sprite name in capitals. ReplayGame clears pools, closes the
 * window and restarts the world.
 */
using System;
using UnityEngine;

public class UnlockedCharWindow : WindowBase
{
    public Animator NewCharAnimator;
    public UILabel NewCharNameLabel;

    public TweenColor EntryColor;

    public override void Initialize()
    {
        base.Initialize();

        // The window starts hidden after setup until it is shown.
        gameObject.SetActive(false);
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Setting the start colour first keeps the previous end colour from flashing before the
        // tween restarts.
        EntryColor.gameObject.GetComponent<UISprite>().color = EntryColor.from;
        if (!EntryColor.playedReverse)
            EntryColor.ResetToBeginning();
        EntryColor.PlayForward();
        // The sprite starts fully transparent and fades to opaque over EntryColor.duration, so it
        // appears along with the background.
        NewCharAnimator.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        LeanTween.alpha(NewCharAnimator.gameObject, 1, EntryColor.duration);
        NewCharAnimator.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.lastUnlockedCharacter;
        NewCharAnimator.Play("Idle");

        // The name is read after the new sprite is assigned, so a sprite named cat shows CAT.
        string curName = NewCharAnimator.gameObject.GetComponent<SpriteRenderer>().sprite.name;
        NewCharNameLabel.text = curName.ToUpper();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void Close()
    {
        base.Close();
    }

    public void ReplayGame()
    {
        // Pools are despawned and the window is closed before the world is reset and reinitialised
        // for a new run.
        Singleton<EntityManager>.GetInstance().DespawnAllPools();
        Close();
        Singleton<IngameManager>.GetInstance().ResetWorld();
        Singleton<IngameManager>.GetInstance().Initialize();
    }
}
