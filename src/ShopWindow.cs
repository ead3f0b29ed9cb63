/*
 * Serves as a store menu: each purchase button passes one product constant to
 * GameManager.CallStore, and RestorePurchases forwards to GameManager. The background colour tween
 * replays on every entry, and leaving the window always opens the main menu.
 */
using UnityEngine;

public class ShopWindow : WindowBase
{
    public TweenColor TWEEN_BG;

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        
        if (!TWEEN_BG.playedReverse)
            TWEEN_BG.ResetToBeginning();
        TWEEN_BG.PlayForward();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Opening the main menu in OnExit means every way out of the shop returns there.
        Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.MAIN_MENU);
    }

    public void BuyPowerUpPack()
    {
        Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.POWER_PACK);
    }

    public void RemoveAds()
    {
        Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.NO_ADS);
    }

    public void BuyAllChars()
    {
        Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.ALL_CHARS);
    }

    public void WomboCombo()
    {
        Singleton<GameManager>.GetInstance().CallStore(CONSTANTS.ALL_CHARS_NO_ADS);
    }

    public override void Close()
    {
        base.Close();
    }

    public void RestorePurchases()
    {
        Singleton<GameManager>.GetInstance().RestorePurchases();
    }
}
