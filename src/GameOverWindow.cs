/*
 * Runs the game-over screen: OnEnter reads score and coin totals from IngameManager, saves a new
 * best score and sets up the coin progress bar. After that, a chain of tween steps plays the
 * reveal in order. FirstBlockTween starts the score and coin blocks, EndCoinsScale fills the bar
 * and counts the coin label up, and AfterFill shows the gift panels or goes straight to
 * EndGiftTweens, which staggers the buttons in. The fields prevMoney, currMoney, from, to and
 * executeNextTween carry state between these steps and UpdateMoney, which replays the fill after
 * rewards. Button handlers pay rewards, unlock the next character or switch to another window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameOverWindow : WindowBase
{
    /// <summary>
    /// Assigned in Initialize, so it holds the most recently initialized instance.
    /// </summary>
    public static GameOverWindow Instance;
    public Animator mC_CharAnimator;
    public TweenColor BLACK_TWEEN;

    public LeTweensBase ScoreLeTween;
    public TweenScale mT_CharArea;

    public TweenScale mT_HighScoreScale;
    public TweenRotation mT_HighScoreRotation;
    public UILabel mL_Score;
    public UILabel mL_HighScore;
    public UILabel mLabel_CoinsLabel;
    public LeTweensBase NewHighscoreAnimationLeTween;

    public BoxCollider NewCharCollider;

    public LeTweensBase CoinsScaleTween;
    public TweenScale mT_CoinsTween;
    public TweenPosition mT_CoinProgressPosition;
    public TweenFill mT_CoinsFill;
    public UISprite mUI_UnlockButton;

    public BoxCollider mC_GiftCollider;
    public VideoRewardType coinReward = VideoRewardType.Coins;

    public LeTweensBase GiftLeTween;
    public LeTweensBase GiftLeTween2;
    public TweenScale mT_GiftScale;
    public TweenScale mT_GiftScale2;
    public UILabel mL_GiftLabel;
    public UISprite mS_GiftSprite;
    public TweenScale mT_GiftButtonScale;

    public TweenScale NewCharEffectScale;
    public TweenRotation NewCharEffectRotation;

    public LeTweensBase[] mT_ButtonsTween;

    public PROMOTION_TYPE giftType;

    public Transform MaxPosition;
    public float progressBaseOrigin;
    public float progressBaseMax;
    public UILabel UnlockLabel;
    /// <summary>
    /// OnEnter sets this from AdManagementSystem.VideoAvailable, and AfterFill shows the gift
    /// panels only when it is true.
    /// </summary>
    private bool showGiftUI = true;
    public VideoRewardType lifeReward;
    /// <summary>
    /// Coins paid by a gift. The first time, while GameManager.FIRST_VIDEO is 0, FIRST_VIDEO_REWARD
    /// is paid instead.
    /// </summary>
    public const int VIDEO_REWARD = 10;
    public const int FIRST_VIDEO_REWARD = 50;

    private bool newHighscore;
    private int prevMoney;
    private int currMoney;
    /// <summary>
    /// These are fill fractions of the unlock cost: prevMoney and currMoney divided by
    /// GameManager.UNLOCK_MONEY.
    /// </summary>
    private float from;
    private float to;
    /// <summary>
    /// Set to true when EndCoinsScale starts the first fill. UpdateMoney clears it, so EndCoinsFill
    /// ignores fills started by rewards.
    /// </summary>
    private bool executeNextTween;

    public override void Initialize()
    {
        base.Initialize();
        Instance = this;
        gameObject.SetActive(false);

        // The bar's x span in local space runs from where the fill sprite sits to MaxPosition.
        // OnEnter and UpdateMoney place the coin marker between these two ends.
        progressBaseOrigin = mT_CoinsFill.gameObject.transform.localPosition.x;
        progressBaseMax = MaxPosition.transform.localPosition.x;

        // These world positions give the marker tween its y and z; OnEnter and UpdateMoney
        // overwrite only x.
        mT_CoinProgressPosition.from = mT_CoinsFill.transform.position;
        mT_CoinProgressPosition.to = MaxPosition.position;
    }

    private void SetAllTweensToOriginalPosition()
    {
        // Puts every reveal tween back at its start so a repeated visit animates from scratch. The
        // gift panels, coin area and highscore badge start hidden at zero scale.
        mT_CharArea.transform.localScale = mT_CharArea.from;
        mT_CoinsTween.transform.localScale = mT_CoinsTween.from;

        mT_GiftScale.transform.localScale = Vector3.zero;
        mT_GiftScale2.transform.localScale = Vector3.zero;
        mT_CoinsTween.transform.localScale = Vector3.zero;
        NewCharEffectScale.transform.localScale = NewCharEffectScale.from;
        NewHighscoreAnimationLeTween.transform.localScale = Vector3.zero;

        foreach (LeTweensBase button in mT_ButtonsTween)
        {
            // Each button returns to PositionsPoins[0] before ShowButtonsDelayed plays it again.
            button.transform.position = button.PositionsPoins[0];
        }
    }

    #region Score tween delegates
    public override void OnEnter()
    {
        base.OnEnter();
        Singleton<SwapAudio>.GetInstance().Resume("Menu");
        Singleton<SwapAudio>.GetInstance().Stop("Gameplay");

        // NoTweens works once: when it is set, this entry clears it and skips all setup and
        // animation, leaving the screen as it was.
        if(WindowManager.NoTweens)
        {
            WindowManager.NoTweens = false;
            return;
        }

        // ResetToBeginning runs only when the tween did not last play in reverse, so PlayForward
        // restarts the black color tween from its from value.
        if (!BLACK_TWEEN.playedReverse)
        {
            BLACK_TWEEN.ResetToBeginning();
        }

        BLACK_TWEEN.PlayForward();

        NewCharCollider.enabled = false;

        SetAllTweensToOriginalPosition();

        // Uses IngameManager's default sprite when no current character sprite is set.
        if (Singleton<IngameManager>.GetInstance().mC_CurrentSprite == null)
        {
            mC_CharAnimator.gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<IngameManager>.GetInstance().mC_DefaultSprite;
        }
        else
        {
            mC_CharAnimator.gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<IngameManager>.GetInstance().mC_CurrentSprite;
        }
        mC_CharAnimator.Play("Idle");

        int actualScore = Singleton<IngameManager>.GetInstance().mI_Score;
        mL_Score.text = actualScore.ToString();

        int actualHighScore = Singleton<IngameManager>.GetInstance().mI_HighScore;
        newHighscore = false;

        // Only a strictly higher score counts. An equal score keeps newHighscore false, so
        // EndScoreTweens plays no record animation.
        if(actualScore > actualHighScore)
        {
            newHighscore = true;
            Singleton<IngameManager>.GetInstance().mI_HighScore = actualScore;
            actualHighScore = actualScore;
            Singleton<GameManager>.GetInstance().UpdateHighScore(actualHighScore);
        }
        mL_HighScore.text = "BEST: " + actualHighScore.ToString();

		UnlockLabel.text = GameManager.UNLOCK_MONEY.ToString ();
		
        // Example: with an unlock cost of 200, prevMoney 50 and currMoney 120 give from 0.25 and
        // to 0.6. The bar starts at from, and the label shows the old total until EndCoinsScale
        // counts it up.
        prevMoney = Singleton<IngameManager>.GetInstance().mI_PrevMoney;
        currMoney = Singleton<IngameManager>.GetInstance().mI_Coins;
        from = (float)prevMoney / GameManager.UNLOCK_MONEY;
        to = (float)currMoney / GameManager.UNLOCK_MONEY;

        mLabel_CoinsLabel.text = prevMoney.ToString();
        mT_CoinsFill.gameObject.GetComponent<UISprite>().fillAmount = from;
        mT_CoinsFill.from = from;
        mT_CoinsFill.to = to;

        // If the old total already covers the cost, the unlock button shows at once and the marker
        // is hidden. Otherwise the button scale tween is stopped and reset to its from scale.
        if(prevMoney >= GameManager.UNLOCK_MONEY)
        {
            mUI_UnlockButton.spriteName = "progress_bar_button_gift";
            mT_GiftButtonScale.PlayForward();
            NewCharCollider.enabled = true;
            NewCharEffectScale.PlayForward();
            mT_CoinProgressPosition.gameObject.SetActive(false);
        }
        else
        {
			mUI_UnlockButton.spriteName = "progress_bar_button_empty"; 
            mT_CoinProgressPosition.gameObject.SetActive(true);
            NewCharCollider.enabled = false;
            mT_GiftButtonScale.enabled = false;
            mT_GiftButtonScale.transform.localScale = mT_GiftButtonScale.from;
        }

        // Skipped when the unlock cost is zero. Otherwise Map gets the coin count, the 0-to-cost
        // range and the bar span from Initialize, and the marker starts at the from value.
        if (GameManager.UNLOCK_MONEY != 0)
        {
            float proFrom = Math2D.Map(prevMoney, 0, GameManager.UNLOCK_MONEY, progressBaseOrigin, progressBaseMax);
            float proTo = Math2D.Map(currMoney, 0, GameManager.UNLOCK_MONEY, progressBaseOrigin, progressBaseMax);

            mT_CoinProgressPosition.from.x = proFrom;
            mT_CoinProgressPosition.to.x = proTo;

            Debug.Log("proFrom: " + proFrom + " proTo: " + proTo +
                " prevMoney: " + prevMoney + " curMoney: " + currMoney +
                " unlockMoney: " + GameManager.UNLOCK_MONEY + 
                " pbo: " + progressBaseOrigin + " pbm: " + progressBaseMax);
            mT_CoinProgressPosition.gameObject.transform.localPosition = mT_CoinProgressPosition.from;
        }
		showGiftUI = Singleton<AdManagementSystem>.GetInstance().VideoAvailable ();

        // Starts the reveal. Later steps run from the public End methods; ScoreBounce adds
        // EndScoreTweens as a finish callback.
        StartCoroutine("FirstBlockTween");
    }

    IEnumerator FirstBlockTween()
    {
        Singleton<SwapAudio>.GetInstance().Play("Snowball", false);
        ScoreLeTween.OnEnter();

        // The coin block starts 0.6 seconds after the score block.
        yield return new WaitForSeconds(0.6f);

        CoinsScaleTween.OnEnter();
    }

    public void EndScoreTweens()
    {
        Debug.LogWarning("End Score Tween");
        // The record sound and badge play only when OnEnter found a new best.
        if (newHighscore)
        {
            Singleton<SwapAudio>.GetInstance().Play("Record", false);
            NewHighscoreAnimationLeTween.OnEnter();
        }
    }

    void DelayedCoinProgressAudio()
    {
        Singleton<SwapAudio>.GetInstance().Play("CoinProgress", false);
    }

    public void EndCoinsScale()
    {
        Debug.LogWarning("End Coins Scale Tween");

        // Reset unless the fill last played in reverse, so it restarts from the from value that
        // OnEnter or UpdateMoney set.
        if (!mT_CoinsFill.playedReverse)
        {
            mT_CoinsFill.ResetToBeginning();
        }

        // The coin sound waits 0.3 seconds, the same delay as the first label tick. It is skipped
        // when the fill has no distance to cover.
        if (mT_CoinsFill.to != mT_CoinsFill.from)
        {
            Invoke("DelayedCoinProgressAudio", .3f);
        }

        mT_CoinsFill.PlayForward();

        if (!mT_CoinProgressPosition.playedReverse)
        {
            mT_CoinProgressPosition.ResetToBeginning();
        }

        mT_CoinProgressPosition.PlayForward();

        executeNextTween = true;

        // Spreads the count over about 1.35 seconds. For example, gaining 27 coins gives 27 / 1.35
        // = 20, then 1.35 / 20 = 0.0675 seconds per one-coin step.
        float coinsInterval = (currMoney - prevMoney) / 1.35f;
        coinsInterval = 1.35f / coinsInterval;

        // Counting starts at the old total; UpdateCoinsFillLabel adds increment each tick until it
        // reaches currMoney.
        increment = 1;
        counter = prevMoney;

        InvokeRepeating("UpdateCoinsFillLabel", .3f, coinsInterval);

        // Runs alongside the fill and the label count, not after them, so its waits start now.
        StartCoroutine("AfterFill");
    }

    IEnumerator AfterFill()
    {
        // Without a video, the buttons follow after 0.8 seconds. With one, the two gift panels
        // appear 0.8 seconds apart, and this coroutine does not call EndGiftTweens.
        if (!showGiftUI)
        {
            yield return new WaitForSeconds(0.8f);
            EndGiftTweens();

        }
        else
        {
            yield return new WaitForSeconds(0.8f);
            GiftLeTween.OnEnter();
            yield return new WaitForSeconds(0.8f);
            GiftLeTween2.OnEnter();
        }
    }

    /// <summary>
    /// The coin value the label shows while counting up; increment is the step added per tick.
    /// </summary>
    int counter;
    int increment = 1;

    public void EndCoinsFill()
    {
        Debug.LogWarning("End Coins Fill Tween");

        // Only the fill started by EndCoinsScale continues past here. Fills replayed by
        // UpdateMoney return early because UpdateMoney does its own unlock check.
        if (!executeNextTween)
        {
            return;
        }


        // Reads the live coin total. If it covers the cost, this turns on the unlock button, its
        // effects and its collider, and hides the marker.
        if (Singleton<IngameManager>.GetInstance().mI_Coins >= GameManager.UNLOCK_MONEY)
        {
            NewCharCollider.enabled = true;
            mUI_UnlockButton.spriteName = "progress_bar_button_gift";
            mT_CoinProgressPosition.gameObject.SetActive(false);
            mT_GiftButtonScale.PlayForward();
            NewCharEffectScale.PlayForward();
        }
    }

    public void EndGiftTweens()
    {
        // Does nothing once the gift scale tween has played in reverse, as TakePromo makes it do
        // for the rate promotion.
        if (mT_GiftScale.playedReverse)
        {
            return;
        }
        Debug.LogWarning("End Gift Tween");

        mC_GiftCollider.enabled = true;

        // The gift collider is enabled before the buttons start appearing.
        StartCoroutine("ShowButtonsDelayed");
    }
    #endregion

    IEnumerator ShowButtonsDelayed()
    {
        // Expects at least three entries in mT_ButtonsTween, shown 0.3 seconds apart.
        mT_ButtonsTween[0].OnEnter();
        yield return new WaitForSeconds(0.3f);
        mT_ButtonsTween[1].OnEnter();
        yield return new WaitForSeconds(0.3f);
        mT_ButtonsTween[2].OnEnter();
        yield return new WaitForSeconds(0.3f);
    }

    public void EndAllTweens()
    {
        
        Debug.Log("SHOW ADS: " + GameManager.SHOW_ADS);
        // Requests the interstitial from GameManager only when GameManager.SHOW_ADS is set.
        if (GameManager.SHOW_ADS)
        {
            Singleton<GameManager>.GetInstance().ChartboostIntersitial();
        }
    }

    #region Buttons
    public void TakePromo()
    {
        // Branches on giftType: GIFT pays at once, RATE opens rating and pays 150, and WATCH plays
        // a video whose reward is paid later through RewardVideo.
        if (giftType == PROMOTION_TYPE.GIFT)
        {
            int rewardGift = VIDEO_REWARD;

            // FIRST_VIDEO works as a one-time flag: while it is 0, FIRST_VIDEO_REWARD (50) is paid
            // and the flag is set to 1; after that, VIDEO_REWARD (10) is paid.
            if(GameManager.FIRST_VIDEO == 0)
            {
                rewardGift = FIRST_VIDEO_REWARD;
                GameManager.FIRST_VIDEO = 1;
            }

            UpdateMoney(rewardGift);
            GiftLeTween.OnExit();
            // Turning off the collider keeps a second tap from paying again.
            mC_GiftCollider.enabled = false;
        }
        else if (giftType == PROMOTION_TYPE.RATE)
        {
            Singleton<GameManager>.GetInstance().SendToRate();
            UpdateMoney(150);
            mT_GiftScale.PlayReverse();
            mC_GiftCollider.enabled = false;
        }
        else if (giftType == PROMOTION_TYPE.WATCH)
        {
            Debug.Log("Watched video");
            mC_GiftCollider.enabled = false;
            // The RewardVideo delegate on this window is handed to GameManager before playback
            // starts.
            Singleton<GameManager>.GetInstance().SetDelegate(new EventDelegate(this, "RewardVideo"));
            Singleton<AdManagementSystem>.GetInstance().PlayVideoFromFirstProvider();
            GiftLeTween.OnExit();
        }
        else
        {
            Debug.LogError("This buttons shouldnt be enable if no promo can be picked");
        }
    }

    public void PlayVideo(VideoRewardType rewardType)
    {
        // Coins videos hide the second gift panel and Life videos hide the first; the reward type
        // goes to AdProvidersEditor before playback.
        if(rewardType == VideoRewardType.Coins)
            GiftLeTween2.OnExit();
        if (rewardType == VideoRewardType.Life)
            GiftLeTween.OnExit();

        AdProvidersEditor.SetRewardForVideo(rewardType);
        Singleton<AdManagementSystem>.GetInstance().PlayVideoFromFirstProvider();
    }

    public void RewardVideo(int ordinary, int first)
    {
        Debug.Log("Video reward has been gived");
        int rewardGift = ordinary;

        // Same first-video rule as TakePromo: the first reward paid uses first, and later ones use
        // ordinary.
        if (GameManager.FIRST_VIDEO == 0)
        {
            rewardGift = first;
            GameManager.FIRST_VIDEO = 1;
        }

        UpdateMoney(rewardGift);
    }

    private void ShowTombolaPrize()
    {
        // Random.Range with int bounds excludes the upper bound, so 20 to 50 times 5 gives 100 to
        // 250 in steps of 5.
        int prize = UnityEngine.Random.Range(20, 51) * 5;
        Debug.Log("Money prize = " + prize);

        UpdateMoney(prize);

        Singleton<GameManager>.GetInstance().SetNotification("You can win more money now!");
    }

    public void UnlockNewChar()
    {
        NewCharCollider.enabled = false;

        // Money is spent only while some character key is still locked; NewCharMachine returns
        // early once every key is unlocked.
        if (Singleton<GameManager>.GetInstance().unlockedChars < CONSTANTS.CHAR_UNLOCK_KEYS.Length)
        {
            Singleton<IngameManager>.GetInstance().SpendMoney(GameManager.UNLOCK_MONEY);
        }


        NewCharMachine();
    }
    #endregion

    #region Methods
    void NewCharMachine()
    {
        // Holds the characters still available, keyed by entries of CONSTANTS.CHAR_UNLOCK_KEYS; it
        // is used to pick the next one.
        Dictionary<string, Sprite> charactersToLock = Singleton<GameManager>.GetInstance().getAvaibleCharacters();

        // Once unlockedChars reaches the key count, only an analytics event is logged and the
        // window stays open.
        if (Singleton<GameManager>.GetInstance().unlockedChars >= CONSTANTS.CHAR_UNLOCK_KEYS.Length)
        {
            Singleton<GameManager>.GetInstance().GoogleAnalyticsLog("Unlock", "All_Unlocked");
            return;
        }

        // Keys unlock in array order: the next is the first key still in the available-characters
        // dictionary, even after a single character was bought out of order.
        string nextChar = CONSTANTS.CHAR_UNLOCK_KEYS.First(key => charactersToLock.ContainsKey(key));

        // First throws when no key matches, so the dictionary must hold a key whenever
        // unlockedChars is below the key count.
        Sprite charSprite = charactersToLock[nextChar];
        GameManager.lastUnlockedCharacter = charSprite;
        string charName = charSprite.name;

        Singleton<GameManager>.GetInstance().UnlockCharacter(charName, nextChar);
        Singleton<GameManager>.GetInstance().GoogleAnalyticsLog("Unlock", charName);

        Singleton<SwapAudio>.GetInstance().Play("Prize", false);

        Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.UNLOCKED);

        // This window closes after the unlocked window has been requested.
        Close();
    }

    /// <summary>
    /// Adds coins and replays the bar from its last target to the new total. The label jumps
    /// straight to the new value instead of counting up.
    /// </summary>
    private void UpdateMoney(int addition)
    {
        prevMoney = Singleton<IngameManager>.GetInstance().mI_Coins;

        Singleton<IngameManager>.GetInstance().AddMoney(addition);
        currMoney = Singleton<IngameManager>.GetInstance().mI_Coins;

        if (currMoney >= GameManager.UNLOCK_MONEY)
        {
            mUI_UnlockButton.spriteName = "progress_bar_button_gift";
            mT_GiftButtonScale.PlayForward();
            NewCharCollider.enabled = true;
            NewCharEffectScale.PlayForward();
            mT_CoinProgressPosition.gameObject.SetActive(false);
        }

        // The new fill starts where the last one aimed and is clamped to 1. For example, with a
        // cost of 200, going from 180 to 230 coins fills from 0.9 to 1.
        from = mT_CoinsFill.to;
        to = Mathf.Clamp01((float)currMoney / GameManager.UNLOCK_MONEY);
        mT_CoinsFill.gameObject.GetComponent<UISprite>().fillAmount = from;
        mT_CoinsFill.from = from;
        mT_CoinsFill.to = to;

        float proFrom = Math2D.Map(prevMoney, 0, GameManager.UNLOCK_MONEY, progressBaseOrigin, progressBaseMax);
        float proTo = Math2D.Map(currMoney, 0, GameManager.UNLOCK_MONEY, progressBaseOrigin, progressBaseMax);
        mT_CoinProgressPosition.from.x = proFrom;
        mT_CoinProgressPosition.to.x = proTo;

        // Marks this fill as reward-driven so EndCoinsFill returns early.
        executeNextTween = false;

        if (!mT_CoinsFill.playedReverse)
        {
            mT_CoinsFill.ResetToBeginning();
        }

        if (!mT_CoinProgressPosition.playedReverse)
        {
            mT_CoinProgressPosition.ResetToBeginning();
        }
        mLabel_CoinsLabel.text = currMoney.ToString();

        // The sound plays only when the total changed, so adding 0 is silent.
        if (prevMoney != currMoney)
        {
            Invoke("DelayedCoinProgressAudio", 0.3f);
        }
        mT_CoinsFill.PlayForward();

        mT_CoinProgressPosition.PlayForward();
    }

    private void UpdateCoinsFillLabel()
    {
        // If counter already reaches currMoney, the first tick sets it to currMoney and stops
        // repeating.
        counter += increment;
        if (counter >= currMoney)
        {
            counter = currMoney;
            CancelInvoke("UpdateCoinsFillLabel");
        }

        mLabel_CoinsLabel.text = counter.ToString();
    }
    #endregion

    #region Window Methods
    public override void OnExit()
    {
        base.OnExit();
    }
    #endregion

    #region Button Methods
    public override void Close()
    {
        base.Close();
    }

    public void OpenStore()
    {
        Close();

        Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.SHOP);
    }

    public void Replay()
    {
        //Unspawn all enemies and pickups
        Singleton<EntityManager>.GetInstance().DespawnAllPools();

        // Pools are emptied and the window closed before the world is reset and a new run is
        // initialized.
        Close();
        Singleton<IngameManager>.GetInstance().ResetWorld();
        Singleton<IngameManager>.GetInstance().Initialize();
    }

    public void Continue()
    {
        // Resumes the run and revives the player before closing.
        Singleton<IngameManager>.GetInstance().ContinueGame();
        Singleton<IngameManager>.GetInstance().playerController.RevivePlayer();
        Close();
    }

    public void OpenCharacterPick()
    {
        Close();

        Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.PICK_CHARACTER);
    }

    public void ScoreBounce()
    {
        // Clearing first keeps EndScoreTweens from being added more than once.
        mT_CharArea.onFinished.Clear();

        // Swaps the range: the old from becomes to, and from becomes one. Played in reverse, the
        // tween runs from the old start scale toward full size, then calls EndScoreTweens.
        mT_CharArea.to = mT_CharArea.from;
        mT_CharArea.from = Vector3.one;
        mT_CharArea.AddOnFinished(new EventDelegate(this, "EndScoreTweens"));

        mT_CharArea.PlayReverse();
    }
    #endregion
}
