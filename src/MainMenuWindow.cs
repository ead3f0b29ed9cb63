/*
 * Runs the main menu. Each entry resets the logo and buttons to hidden, shows the splash object
 * and plays a staggered reveal through the Tweens coroutine. The play button's scale tween gets a
 * finish callback that EndTween removes, and the play button is allowed to tween only at the end
 * of the reveal. Buttons respond only after GameManager.HasFinishedLoading.
 */
using System.Collections;
using UnityEngine;

public class MainMenuWindow : WindowBase
{
    public GameObject SplashScreenGO;
    public LeTweensBase LogoTween;

    public SwapButton PlayButton;
    public LeTweensBase[] ButtonsLeTween;
    public TweenPosition RemoveAdsTween;

    public override void Initialize()
    {
        base.Initialize();
    }

    public void ResetAll()
    {
        LogoTween.transform.localScale = Vector3.zero;

        // Index 0 is the play button: its LeanTween is cancelled and tweening is turned off before
        // it is hidden at zero scale. The other buttons return to their first point.
        short i = 0;
        foreach (LeTweensBase button in ButtonsLeTween)
        {
            if (i == 0)
            {
                PlayButton.CanTween = false;
                LeanTween.cancel(button.gameObject);
                button.transform.localScale = Vector3.zero;
            }
            else
                button.transform.position = button.PositionsPoins[0];
            i++;
        }

        RemoveAdsTween.transform.localPosition = RemoveAdsTween.from;
    }

    EventDelegate del;
    bool oneShoot = true;
    bool firstRun = true;

    public override void OnEnter()
    {
        base.OnEnter();

        ResetAll();

        SplashScreenGO.SetActive(true);

        // The delegate is built only on the first entry, so EndTween removes the same instance
        // that was added.
        if (oneShoot)
            del = new EventDelegate(ButtonsLeTween[0], "LeTween");
        oneShoot = false;
        ButtonsLeTween[0].mT_Scale.AddOnFinished(del);
        StartCoroutine("Tweens");
    }

    IEnumerator Tweens()
    {
        LogoTween.OnEnter();
        // Delays of 0.4, 0.3, 0.3 and 0.2 seconds space out the logo, the three buttons and the
        // remove-ads tween.
        yield return new WaitForSeconds(0.4f);
        ButtonsLeTween[0].OnEnter();
        yield return new WaitForSeconds(0.3f);
        ButtonsLeTween[1].OnEnter();
        yield return new WaitForSeconds(0.3f);
        ButtonsLeTween[2].OnEnter();
        yield return new WaitForSeconds(0.2f);

        if(!RemoveAdsTween.playedReverse)
            RemoveAdsTween.ResetToBeginning();
        RemoveAdsTween.PlayForward();
        
        // The play button tweener runs from its current scale to 0.85. CanTween is turned back on
        // only after the tweener is reset.
        PlayButton.myTweener.from = PlayButton.transform.localScale;
        PlayButton.myTweener.to = Vector3.one * .85f;

        if(!PlayButton.myTweener.playedReverse)
            PlayButton.myTweener.ResetToBeginning();
        PlayButton.CanTween = true;
    }

    public void EndTween()
    {
        ButtonsLeTween[0].mT_Scale.RemoveOnFinished(del);
    }

    public override void OnExit()
    {
        SplashScreenGO.SetActive(false);
        base.OnExit();
    }

    #region Button Methods
    public override void Close()
    {
        base.Close();
    }

    public void OpenCharSelection()
    {
        if (GameManager.HasFinishedLoading)
        {
            Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.SHOP);
            Close();
        }
    }

    public void OpenOptions()
    {
        if (GameManager.HasFinishedLoading)
        {
            Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.OPTIONS);
        }
    }

    public void PlayGame()
    {
        if (GameManager.HasFinishedLoading)
        {
            // The first play skips the despawn and world reset; later plays clear the previous run
            // first.
            if (!firstRun)
            {
                //Unspawn all enemies and pickups
                Singleton<EntityManager>.GetInstance().DespawnAllPools();
                Singleton<IngameManager>.GetInstance().ResetWorld();
            }

            firstRun = false;
            Singleton<IngameManager>.GetInstance().Initialize();
            Close();
        }
    }
    #endregion
}
