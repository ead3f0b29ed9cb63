using UnityEngine;

/// <summary>
/// First-run tutorial: four rooms with fixed doors (north, east, south, west), then normal play.
/// IngameManager calls NextStep for each real door taken.
/// </summary>
public class TutorialManager : WindowBase
{
    public static int TutorialStep = 0;
    public static bool doingTutorial = false;

    public UILabel HintLabel;

    // The real door of the room the player is in at each step.
    static readonly string[] Hints = { "Swipe up", "Swipe right", "Swipe down", "Swipe left" };
    static TutorialManager instance;

    public override void OnEnter()
    {
        base.OnEnter();
        instance = this;
        TutorialStep = 0;
        doingTutorial = true;
        ShowHint();
    }

    void ShowHint()
    {
        if (HintLabel != null && TutorialStep < Hints.Length)
            HintLabel.text = Hints[TutorialStep];
    }

    public static void NextStep()
    {
        TutorialStep++;
        if (TutorialStep >= 4)
        {
            doingTutorial = false;
            GameManager.ShowTutorial = false;
            Singleton<GameManager>.GetInstance().SavePlayerInfo();
            Singleton<WindowManager>.GetInstance().HideWindow(WINDOWSTYPES.TUTORIAL);
            return;
        }

        if (instance != null)
            instance.ShowHint();
    }
}
