/*
 * Drives the launched game through the Play helper to the game-over screen and checks what it
 * shows and what each of its buttons does: the score and best labels, coin gifts, video rewards,
 * how often ads run, the character picker and unlocking. Each test begins with Play.Launch and
 * reaches game over with PlayToGameOver or ReplayToGameOver. It then sends text commands through
 * Play.Do, such as "tap NAME", "wait SECONDS" and "drag DX", whose reply strings are checked when
 * a button is missing. Results are read from Play.Show's screen text, from saved prefs through
 * Play.Saved, and at times from the live windows held by Singleton<WindowManager>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class GameOverTests
{
	[Fact]
	public void GameOverShowsScoreBestAndCoinBarAndOpensTheStore()
	{
		Play.Launch();
		Play.PlayToGameOver();
		string screen = Play.Show();
		Assert.Contains("windows: GAME_OVER", screen);
		// One point by game over is also the best score, saved as HighScore in Playerinfo; with 0
		// coins against the 250 price, the unlock bar shows its empty image.
		Assert.Contains("mL_Score: 1", screen);
		Assert.Contains("mL_HighScore: BEST: 1", screen);
		Assert.Contains("mLabel_CoinsLabel: 0", screen);
		Assert.Contains("UnlockLabel: 250", screen);
		Assert.Contains("mUI_UnlockButton shows progress_bar_button_empty", screen);
		Assert.Equal("1", Play.Saved("Playerinfo")["HighScore"].ToString());

		// The wait gives the window change a second of game time before the screen is read.
		Play.Do("tap OpenStore", "wait 1");
		Assert.Contains("windows: SHOP", Play.Show());
	}

	[Fact]
	public void GiftPaysFiftyFirstThenTenAfterAReplay()
	{
		Play.Launch();
		Play.PlayToGameOver();
		Play.Do("tap TakePromo", "wait 2");
		// The first gift pays 50 coins, starting from 0.
		Assert.Contains("mLabel_CoinsLabel: 50", Play.Show());

		Play.ReplayToGameOver();
		Play.Do("tap TakePromo", "wait 2");
		// After the replay the gift pays only 10, so 50 + 10 = 60, and that total is also saved.
		Assert.Contains("mLabel_CoinsLabel: 60", Play.Show());
		Assert.Equal("60", Play.Saved("Playerinfo")["Coins"].ToString());

		// The rate promo, as a scene may set it, pays once while its panel shrinks.
		Play.ReplayToGameOver();
		// giftType is set on the live window after the replay's game over and before the tap.
		Singleton<WindowManager>.GetInstance().Windows.OfType<GameOverWindow>().First().giftType = PROMOTION_TYPE.RATE;
		Play.Do("tap TakePromo");
		// A second tap on the same panel finds no button, so the rate gift cannot be taken twice.
		Assert.Equal("no button TakePromo on screen", Play.Do("tap TakePromo"));
		Play.Do("wait 2");
		// The rate gift pays 150: 60 + 150 = 210.
		Assert.Equal("210", Play.Saved("Playerinfo")["Coins"].ToString());
	}

	[Fact]
	public void VideoForALifeContinuesInTheSameRoomAndTheTutorialStep()
	{
		Play.Launch();
		Play.PlayToGameOver();
		// The room name is kept from before the video so the test can check that the run goes on
		// in the same room.
		string room = Play.Run.worldGenerator.currentRoom.name;
		Play.Do("tap PlayVideo Life", "wait 0.5");
		string screen = Play.Show();
		Assert.DoesNotContain("GAME_OVER", screen);
		Assert.Contains("run: playing, score 1", screen);
		Assert.Contains("player Idle", screen);
		Assert.Contains("room " + room + ":", screen);
		Assert.Contains("music: Gameplay", screen);
		Assert.Contains("windows: TUTORIAL", screen);
		// The tutorial step's room leads EAST; taking its real door raises the score from 1 to 2.
		Assert.Equal(DIRECTION.EAST, Play.Run.worldGenerator.currentRoom.doorDirection);
		Play.TakeRealDoor();
		Assert.Contains("run: playing, score 2", Play.Show());
	}

	[Fact]
	public void VideoForCoinsReachesThePriceAndUnlocksACharacter()
	{
		Play.Launch();
		Play.PlayToGameOver();
		// With 0 of the 250 coins, the unlock tap does not leave the game-over window.
		Play.Do("tap UnlockNewChar");
		Assert.Contains("windows: GAME_OVER", Play.Show());

		Play.Do("tap PlayVideo Coins", "wait 2");
		string screen = Play.Show();
		// The coins video brings 0 up to 250, the unlock price, and the bar turns to its gift
		// image.
		Assert.Contains("mLabel_CoinsLabel: 250", screen);
		Assert.Contains("mUI_UnlockButton shows progress_bar_button_gift", screen);

		Play.Do("tap UnlockNewChar", "wait 1");
		Assert.Contains("windows: UNLOCKED", Play.Show());
		Assert.Equal("True", Play.Saved("Characters")["Snowman"].GetString());
		// Unlocking spends all 250 coins, leaving 0, and saves Snowman as unlocked.
		Assert.Equal("0", Play.Saved("Playerinfo")["Coins"].ToString());
	}

	[Fact]
	public void TapPressesOnlyAButtonOnScreenAndBadInputPrintsTheUsage()
	{
		Play.Launch();
		Play.PlayToGameOver();
		MainMenuWindow menu = Singleton<WindowManager>.GetInstance().Windows.OfType<MainMenuWindow>().First();
		// Reaching game over has played the main menu Play button's tweener in reverse.
		Assert.True(menu.PlayButton.myTweener.playedReverse);

		Play.Do("tap PlayVideo Coins", "wait 2");
		string screen = Play.Show();
		Assert.Contains("coins 250", screen);
		// On the game-over window after the video, buttons that are not on screen answer with a
		// reply line instead of being pressed, and the screen text stays as it was.
		Assert.Equal("no button Continue on screen", Play.Do("tap Continue"));
		Assert.Equal("no button PlayGame on screen", Play.Do("tap PlayGame"));
		Assert.Equal("no button PlayVideo Coins on screen", Play.Do("tap PlayVideo Coins"));
		Assert.Equal(screen, Play.Show());
		// A wait whose argument is not a number answers with the usage text.
		Assert.StartsWith("usage: wait SECONDS", Play.Do("wait abc"));
	}

	[Fact]
	public void AnInterstitialEverySecondGameAndAVideoEveryThird()
	{
		Play.Launch();
		int interstitials = 0, videos = 0;
		// Counts closed interstitials and wraps AdColony's video-start hook while still calling
		// the hook it replaces, so each video is both counted and run.
		Chartboost.didCloseInterstitial += location => interstitials++;
		Action started = AdColony.OnVideoStarted;
		AdColony.OnVideoStarted = () => { videos++; started(); };
		List<string> seen = new List<string>();

		Play.PlayToGameOver();
		seen.Add(interstitials + "/" + videos);
		for (int game = 2; game <= 4; game++)
		{
			Play.ReplayToGameOver();
			seen.Add(interstitials + "/" + videos);
		}
		// There is one entry per game over: an interstitial after games 2 and 4, a video after
		// game 3, and no coins paid for that video.
		Assert.Equal(new[] { "0/0", "1/0", "1/1", "2/1" }, seen);
		Assert.Equal("0", Play.Saved("Playerinfo")["Coins"].ToString());
	}

	[Fact]
	public void PickerDragSnapsToACharacterShowsBuyOrPlayAndPlaysWithIt()
	{
		Play.Launch();
		// The default first character is shown unlocked even where the save says otherwise.
		Play.WriteSave("Characters", "{\"Santa\":\"False\",\"Elf\":\"True\"}");
		Play.Relaunch();
		Play.PlayToGameOver();
		Play.Do("tap OpenCharacterPick", "wait 1");
		Assert.Contains("windows: PICK_CHARACTER", Play.Show());
		Assert.Contains("PickButton shows play_button", Play.Show());

		// A drag of -300 shows a locked character with the buy button; then -300 + 160 = -140,
		// which ends at -150 on Elf, an unlocked character that can be played.
		Play.Do("drag -300", "wait 0.5");
		Assert.Contains("PickButton shows buy_button", Play.Show());
		Play.Do("drag 160", "wait 0.5");
		Assert.Contains("PickButton shows play_button", Play.Show());
		Assert.Equal(-150f, Singleton<WindowManager>.GetInstance().AllCharactersWindow.ScrollParentObj.localPosition.x, 3);
		Play.Do("tap PickPlayer", "wait 0.5");
		Assert.Contains("run: playing, score 0", Play.Show());
		// Picking starts a run with Elf's sprite on the player.
		Assert.Equal("Elf", Play.Run.playerController.myRenderer.sprite.name);
	}

	[Fact]
	public void PickerBuysALockedCharacterOnlyWhenPaidAndGoesBack()
	{
		Play.Launch();
		Play.PlayToGameOver();
		// The two drags add up to -140 - 160 = -300, the slot of mL_Chars[2], Snowman.
		Play.Do("tap OpenCharacterPick", "wait 1", "drag -140", "wait 0.5", "drag -160", "wait 0.5");
		PickCharacter_Window picker = Singleton<WindowManager>.GetInstance().AllCharactersWindow;
		Assert.Equal(-300f, picker.ScrollParentObj.localPosition.x, 3);
		List<string> asked = new List<string>();
		StoreEvents.OnMarketPurchaseStarted += item => asked.Add(item.ItemId);

		Play.Do("tap PickPlayer", "wait 0.5");
		// Without payment, the tap only starts a market purchase of CONSTANTS.ONE_CHAR; Snowman
		// stays locked and is drawn gray.
		Assert.Equal(new[] { CONSTANTS.ONE_CHAR }, asked);
		Assert.Equal("False", Play.Saved("Characters")["Snowman"].GetString());
		Assert.Equal(Color.gray, picker.mL_Chars[2].myAnimator.GetComponent<SpriteRenderer>().color);

		// With TestPaid set, the same tap unlocks Snowman, draws it white and turns the button
		// back to play.
		SoomlaStore.TestPaid = true;
		Play.Do("tap PickPlayer");
		Assert.Equal("True", Play.Saved("Characters")["Snowman"].GetString());
		Assert.Equal(Color.white, picker.mL_Chars[2].myAnimator.GetComponent<SpriteRenderer>().color);
		Assert.Contains("PickButton shows play_button", Play.Show());

		// UnlockAll marks every saved character as unlocked.
		Play.Do("tap UnlockAll");
		Assert.All(Play.Saved("Characters"), c => Assert.Equal("True", c.Value.GetString()));
		Play.Do("tap Close", "wait 0.5");
		Assert.Contains("windows: GAME_OVER", Play.Show());
	}

	[Fact]
	public void CoinsSavedAtThePriceUnlockTheNextCharacterByNameAndReplay()
	{
		Play.Launch();
		// 300 coins against the 250 price are enough to unlock.
		Play.WriteSave("Playerinfo", "{\"Coins\":\"300\"}");
		// A save from another character list, with one character bought out of order: its entries
		// are no longer in the sprites' order.
		Play.WriteSave("Characters", "{\"Santa\":\"True\",\"Ghost\":\"False\",\"Elf\":\"True\",\"Reindeer\":\"True\"}");
		Play.Relaunch();
		Play.PlayToGameOver();
		Play.Do("tap UnlockNewChar", "wait 1");
		string screen = Play.Show();
		Assert.Contains("windows: UNLOCKED", screen);
		// SNOWMAN is the character unlocked, even though the save lists its characters out of the
		// sprites' order.
		Assert.Contains("NewCharNameLabel: SNOWMAN", screen);

		Play.Do("tap ReplayGame", "wait 0.5");
		// The replay keeps the change: 300 - 250 = 50 coins.
		Assert.Contains("run: playing, score 0, coins 50", Play.Show());
		Assert.DoesNotContain("UNLOCKED", Play.Show());
	}

	[Fact]
	public void AdProvidersByNameAndGameManagersChartboostRewardCallback()
	{
		Play.Launch();
		Play.Do("wait 2");
		AdManagementSystem ads = Singleton<AdManagementSystem>.GetInstance();
		// The ad system's child objects carry the three providers in this order.
		Assert.Equal(new[] { "AdProvider_AdColony", "AdProvider_UnityAds", "AdProvider_Chartboost" },
			Host.Objects.Where(g => g.transform.parent == ads.transform).Select(g => g.GetComponent<MonoBehaviour>().GetType().Name));
		Assert.True(ads.VideoAvailable());
		Assert.True(ads.InterstitialAvailable());

		// Routes the game's Chartboost reward to GameOverWindow.RewardVideo.
		Play.Game.SetDelegate(new EventDelegate(Singleton<WindowManager>.GetInstance().Windows.OfType<GameOverWindow>().First(), "RewardVideo"));
		Chartboost.showRewardedVideo(CBLocation.Default);
		Assert.Single(Play.Log, "Video reward has been gived");
		// A second rewarded video leaves the reward line logged exactly once.
		Chartboost.showRewardedVideo(CBLocation.Default);
		Assert.Single(Play.Log, "Video reward has been gived");
	}
}
