/*
 * Drives the in-run HUD of power-ups. SetState shows or hides it and, when showing, copies
 * GameManager's three power-up counts into the labels. Each button method passes its count to
 * CanUse, which refuses while the game is not playing or another power-up is running, and on an
 * empty count pauses and opens the store. On success GameManager spends one, the label is
 * refreshed from the new count and IngameManager starts the effect.
 */
using UnityEngine;

/// <summary>
/// The in-run HUD: power-up buttons and their counts.
/// </summary>
public class UI_Manager : Singleton<UI_Manager>
{
    public GameObject HUD;
    public UILabel FreezeLabel;
    public UILabel SandLabel;
    public UILabel ShieldLabel;

    public void SetState(bool on)
    {
        HUD.SetActive(on);
        if (on)
        {
            GameManager gm = Singleton<GameManager>.GetInstance();
            FreezeLabel.text = gm.mI_FreezePowerUps.ToString();
            SandLabel.text = gm.mI_SandClockPowerUps.ToString();
            ShieldLabel.text = gm.mI_ShieldPowerUps.ToString();
        }
    }

    /// <summary>
    /// True when one can be used now. With none left the run pauses and the store offers the pack;
    /// GameManager's store callbacks resume the run.
    /// </summary>
    bool CanUse(int left)
    {
        IngameManager ingame = Singleton<IngameManager>.GetInstance();
        if (!ingame.mB_isPlaying)
            return false;

        // Checked before mB_DoingPowerUp, so an empty count opens the store even while another
        // power-up runs.
        if (left <= 0)
        {
            ingame.PauseGame();
            Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.POWER_PACK);
            return false;
        }
        return !ingame.mB_DoingPowerUp;
    }

    #region Button Methods
    public void UseFreeze()
    {
        GameManager gm = Singleton<GameManager>.GetInstance();
        if (!CanUse(gm.mI_FreezePowerUps))
            return;
        // The label is read after spending, so it shows what is left.
        gm.SpendFreeze();
        FreezeLabel.text = gm.mI_FreezePowerUps.ToString();
        Singleton<IngameManager>.GetInstance().ActivateFreeze();
    }

    public void UseSandClock()
    {
        GameManager gm = Singleton<GameManager>.GetInstance();
        if (!CanUse(gm.mI_SandClockPowerUps))
            return;
        gm.SpendSandClock();
        SandLabel.text = gm.mI_SandClockPowerUps.ToString();
        Singleton<IngameManager>.GetInstance().ActivateSandClock();
    }

    public void UseShield()
    {
        GameManager gm = Singleton<GameManager>.GetInstance();
        if (!CanUse(gm.mI_ShieldPowerUps))
            return;
        gm.SpendShield();
        ShieldLabel.text = gm.mI_ShieldPowerUps.ToString();
        Singleton<IngameManager>.GetInstance().ActivateShield();
    }
    #endregion
}
