/*
 * Builds a horizontal strip of character portraits, one copy of ScrollBaseObj per entry in
 * mA_AllCharactersSprites, and greys out the ones GameManager does not report as unlocked. The
 * input component gets a reference to this window and the first and last portrait positions.
 * UpdateScroll shifts the strip by the negated drag, and DropScroll tweens it so the character at
 * mI_CharIndex is centred. The button state in CanPick decides whether PickPlayer starts a run
 * with the selected sprite or opens the store for it. Initialize must run before OnEnter, because
 * the delayed refresh indexes mL_Chars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PickCharacter_Window : WindowBase
{
    public TweenColor TWEEN_BG;
    public ScrollCharactersINPUT myInput;

    /// <summary>
    /// Holds one entry per sprite, in the same order as mA_AllCharactersSprites, so index i in both
    /// lists names the same character.
    /// </summary>
    public List<PickPlayerInfo> mL_Chars = new List<PickPlayerInfo>();

    public UISprite PickButton;

    public Sprite[] mA_AllCharactersSprites;

    public TweenPosition ScrollTween;

    /// <summary>
    /// This index is used in both lists, so it must stay between 0 and the sprite count minus one,
    /// or the list access throws.
    /// </summary>
    public int mI_CharIndex = 0;

    public Transform ScrollParentObj;
    public GameObject ScrollBaseObj;

    /// <summary>
    /// Assign through CanPick instead, so the button sprite changes with the flag.
    /// </summary>
    bool canPick = true;

    public UIButton PickButtonButton;

    public UILabel PickedCharacterLabel;

    public string currentPickedCharacter = string.Empty;

    public override void Initialize()
    {
        base.Initialize();
        // Clearing first keeps the list indices aligned with the sprite indices built in this
        // call.
        mL_Chars.Clear();
        myInput.myWind = this;

        int i = 0;
        foreach (Sprite s_curSpr in mA_AllCharactersSprites)
        {
            // Portraits sit CHAR_SPACING apart at height 30; with a spacing of s, the fourth
            // portrait (i = 3) sits at x = 3s.
            Vector3 pos = new Vector3(ScrollCharactersINPUT.CHAR_SPACING * i, 30, 0);

            // The first and last positions become the scroll bounds. With only one sprite, only
            // the minimum is set, because the else-if branch is skipped when i is 0.
            if (i == 0)
            {
                myInput.MinimumCharPosition = pos;
            }

            else if (i + 1 == mA_AllCharactersSprites.Length)
            {
                myInput.MaximumCharPostion = pos;
            }

            GameObject curScrObj = GameObject.Instantiate(ScrollBaseObj);
            // The parent is set before localPosition, so pos is measured from ScrollParentObj.
            curScrObj.transform.parent = ScrollParentObj;
            curScrObj.transform.localPosition = pos;
            curScrObj.transform.localScale = Vector3.one * 35;
           
            PickPlayerInfo curInfo = curScrObj.GetComponent<PickPlayerInfo>();
            // Moving the parent to the negated x brings this portrait to the parent's origin; a
            // portrait at x = 3s is centred when the parent is at -3s.
            curInfo.CenteredPostion = -pos.x;
            curInfo.myAnimator.gameObject.GetComponent<SpriteRenderer>().sprite = s_curSpr;
            curInfo.mI_PlayerIndex = i;

            curScrObj.SetActive(true);

            SpriteRenderer curSprRend = curInfo.myAnimator.gameObject.GetComponent<SpriteRenderer>();
            // The first character counts as unlocked whatever GameManager reports.
            if (Singleton<GameManager>.GetInstance().GetUnlockedChar(s_curSpr.name) || i == 0)
            {
                curSprRend.color = Color.white;
                curInfo.mB_IsEnabled = true;
                curInfo.myAnimator.enabled = true;
            }
            else
            {
                // The animator is not turned off here; TurnAllCharacters does that on entry.
                curSprRend.color = Color.gray;
                curInfo.mB_IsEnabled = false;
            }

            mL_Chars.Add(curInfo);



            i++;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        if (!TWEEN_BG.playedReverse)
            TWEEN_BG.ResetToBeginning();
        TWEEN_BG.PlayForward();

        // Unlock state is re-read shortly after entering so purchases made since Initialize are
        // shown; index 0 stays unlocked, as in Initialize.
        Invoke("TurnAllCharacters", 0.02f);
    }

    /// <summary>
    /// Re-reads each character's unlock state, keyed by its sprite name as in Initialize, and then
    /// updates the button for the current selection.
    /// </summary>
    void TurnAllCharacters()
    {
        foreach (PickPlayerInfo curPlInfo in mL_Chars)
        {
            bool b_IsUnlocked = Singleton<GameManager>.GetInstance().GetUnlockedChar(curPlInfo.myAnimator.gameObject.GetComponent<SpriteRenderer>().sprite.name) || curPlInfo.mI_PlayerIndex == 0;
            curPlInfo.mB_IsEnabled = b_IsUnlocked;
            curPlInfo.myAnimator.enabled = curPlInfo.mB_IsEnabled;
            if (curPlInfo.mB_IsEnabled)
            {
                
                curPlInfo.GetComponentInChildren<SpriteRenderer>().color = Color.white;
            }
            else
            {
                
                curPlInfo.GetComponentInChildren<SpriteRenderer>().color = Color.gray;
            }
        }
        // The button then matches the selected character's new state.
        CanPick = mL_Chars[mI_CharIndex].mB_IsEnabled;
    }
    
    /// <summary>
    /// Only x is used, and it is negated, so a delta of x = 10 moves the strip by -10.
    /// </summary>
    public void UpdateScroll(Vector3 delta)
    {
        // A delta of exactly (200, 200, 200) leaves the strip unchanged.
        if (delta == Vector3.one * 200)
            return;

        delta = -delta;

        Vector3 pos = ScrollParentObj.transform.localPosition;
        pos.x += delta.x;
        ScrollParentObj.transform.localPosition = pos;
    }

    public void DropScroll()
    {
        PickPlayerInfo curInfo = mL_Chars[mI_CharIndex];

        // The target keeps the tween object's current y and moves only x to the selected
        // portrait's centred position.
        Vector3 endPos = new Vector3(curInfo.CenteredPostion, ScrollTween.transform.localPosition.y, 0);

        if (-ScrollParentObj.transform.localPosition.x > myInput.MaximumCharPostion.x)
        {

        }
        else if (-ScrollParentObj.transform.localPosition.x < myInput.MinimumCharPosition.x)
        {

        }

        // Starting from the current position lets the tween continue from wherever the drag left
        // the strip.
        ScrollTween.from = ScrollTween.transform.localPosition;
        ScrollTween.to = endPos;

        if (!ScrollTween.playedReverse)
            ScrollTween.ResetToBeginning();
        ScrollTween.PlayForward();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void Close()
    {
        base.Close();
        // The flag is set before ShowWindow, so it is in effect for that call.
        WindowManager.NoTweens = true;

        Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.GAME_OVER);
    }

    public bool CanPick
    {
        get
        {
            return canPick;
        }
        set
        {
            // On a locked selection the button shows the buy sprite, and PickPlayer opens the
            // store.
            canPick = value;
            // The button looks like play for an unlocked character and like buy for a locked one.
            PickButton.spriteName = value ? "play_button" : "buy_button";
            PickButtonButton.normalSprite = PickButton.spriteName;
        }
    }

    /// <summary>
    /// The order matters: pools are despawned and the world is reset before the chosen sprite is
    /// stored, and IngameManager.Initialize runs last so the new run uses that sprite.
    /// </summary>
    public void PickPlayer()
    {
        if (CanPick)
        {
            Singleton<EntityManager>.GetInstance().DespawnAllPools();

            Singleton<IngameManager>.GetInstance().ResetWorld();
            Singleton<IngameManager>.GetInstance().mC_CurrentSprite = mA_AllCharactersSprites[mI_CharIndex];
            Singleton<GameManager>.GetInstance().GoogleAnalyticsLog("Equiped", Singleton<IngameManager>.GetInstance().mC_CurrentSprite.name);
            Singleton<WindowManager>.GetInstance().HideWindow(myWindowType);
            Singleton<IngameManager>.GetInstance().Initialize();

        }
        else
        {
            currentPickedCharacter = mA_AllCharactersSprites[mI_CharIndex].name;
            Debug.Log("Char to buy = " + currentPickedCharacter);
            // The static field is set before CallStore, so the store flow can read which character
            // is being bought.
            GameManager.charToUnlock = currentPickedCharacter;
            Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.ONE_CHAR);
        }
    }

    public void UnlockAll()
    {
        Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.ALL_CHARS);
    }

    public void UnlockCharacter(string characterName)
    {
        
        // Finds the first entry whose sprite name matches; nothing changes if there is no match or
        // its object is inactive.
        var playerInfoToUnlock= mL_Chars.Where(x => x.myAnimator.gameObject.GetComponent<SpriteRenderer>().sprite.name == characterName)
                                        .FirstOrDefault();
        if(playerInfoToUnlock!=null && playerInfoToUnlock.gameObject.activeInHierarchy)
        {
            playerInfoToUnlock.GetComponentInChildren<SpriteRenderer>().color = Color.white;
            playerInfoToUnlock.mB_IsEnabled = true;
            playerInfoToUnlock.myAnimator.enabled = true;
            PickButton.spriteName = "play_button";
          

            PickButtonButton.normalSprite = "play_button";
            PickButton.width = 100;
            PickButton.height = 110;
            // Going through the property records the flag and writes the play sprite again.
            CanPick = true;
        }
       
    }
}
