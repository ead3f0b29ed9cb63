/*
 * Runs the options window. Initialize works out slide-in positions from the UI camera's viewport,
 * and OnEnter plays the background, back button and button panel in and shows the stored music and
 * sound states. StartHiding plays them back out. Close is attached to the panel tween only while
 * hiding and is removed again in OnExit.
 */
using UnityEngine;

public class OptionsWindow : WindowBase
{
    public TweenPosition BackButtonTween;
    public TweenPosition AllButtonsTween;

    public TweenColor BlackBg;

    public UISprite MusicButton;
    public UISprite SoundsButton;
    public UIButton Music;
    public UIButton Sound;

    private EventDelegate CloseDel;

    public override void Initialize()
    {
        base.Initialize();
        // Built once so that AddOnFinished and RemoveOnFinished refer to the same delegate.
        CloseDel = new EventDelegate(this, "Close");

        // Viewport x -0.15 lies left of the screen and 0.15 inside it, both at 85% height. The
        // transform is moved to each world point so its local position can be read back for the
        // tween.
        Vector3 hiddenPos = UICamera.mainCamera.ViewportToWorldPoint(new Vector3(-.15f, .85f, 0));
        Vector3 shownPos = UICamera.mainCamera.ViewportToWorldPoint(new Vector3(.15f, .85f, 0));

        BackButtonTween.transform.position = shownPos;
        BackButtonTween.to = BackButtonTween.transform.localPosition;
        BackButtonTween.transform.position = hiddenPos;
        BackButtonTween.from = BackButtonTween.transform.localPosition;

        // Viewport y 1.5 lies above the screen. Only the panel's from value is set here, and the
        // transform is left at that hidden spot.
        hiddenPos = UICamera.mainCamera.ViewportToWorldPoint(new Vector3(.5f, 1.5f, 0));
        AllButtonsTween.transform.position = hiddenPos;
        AllButtonsTween.from = AllButtonsTween.transform.localPosition;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        if (!BlackBg.playedReverse)
        {
            BlackBg.ResetToBeginning();
        }
        BlackBg.PlayForward();

        if (!BackButtonTween.playedReverse)
        {
            BackButtonTween.ResetToBeginning();
        }
        BackButtonTween.PlayForward();

        if (!AllButtonsTween.playedReverse)
        {
            AllButtonsTween.ResetToBeginning();
        }
        AllButtonsTween.PlayForward();

        // Sprite names follow the stored flags and match the music_ and sound_ names that
        // TurnMusic and TurnSounds build.
        if (Singleton<GameManager>.GetInstance().mB_Music)
        {
            Debug.Log("Music On");
            MusicButton.spriteName = "music_on";
            Music.normalSprite = "music_on";
            Music.pressedSprite = "music_on";
        }
        else
        {
            MusicButton.spriteName = "music_off";
            Music.normalSprite = "music_off";
            Music.pressedSprite = "music_off";
        }

        if (Singleton<GameManager>.GetInstance().mB_Sounds)
        {
            Debug.Log("Sound On");
            SoundsButton.spriteName = "sound_on";
            Sound.normalSprite = "sound_on";
            Sound.pressedSprite = "sound_on";
        }
        else
        {
            SoundsButton.spriteName = "sound_off";
            Sound.normalSprite = "sound_off";
            Sound.pressedSprite = "sound_off";
        }
    }

    public override void OnExit()
    {
        // Removing Close here stops the next forward play on entry from closing the window when it
        // finishes.
        AllButtonsTween.RemoveOnFinished(CloseDel);
    }

    public override void Close()
    {
        base.Close();
    }

    #region Button Methods
    public void StartHiding()
    {
        BlackBg.PlayReverse();
        BackButtonTween.PlayReverse();
        // Close runs once the panel has finished playing in reverse.
        AllButtonsTween.AddOnFinished(CloseDel);
        AllButtonsTween.PlayReverse();
    }

    public void TurnMusic()
    {
        string state = "off";
        // A true result from GameManager.TurnMusic selects the on sprites.
        if(Singleton<GameManager>.GetInstance().TurnMusic())
        {
            state = "on";
        }

        MusicButton.spriteName = "music_" + state;
        Music.normalSprite = "music_" + state;
        Music.pressedSprite = "music_" + state;
    }

    public void TurnSounds()
    {
        string state = "off";
        if (Singleton<GameManager>.GetInstance().TurnSounds())
        {
            state = "on";
        }
        SoundsButton.spriteName = "sound_" + state;
        Sound.normalSprite = "sound_" + state;
        Sound.pressedSprite = "sound_" + state;
    }
    #endregion
}
