using UnityEngine;

/// <summary>
/// First-run tutorial: four rooms with fixed doors (north, east, south, west), then normal play.
/// IngameManager starts each run at step 0 and calls NextStep for each real door taken.
/// </summary>
public class TutorialManager : WindowBase
{
    public static int TutorialStep = 0;
    public static bool doingTutorial = false;

    public override void OnEnter()
    {
        base.OnEnter();
        doingTutorial = true;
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
        }
    }
}
