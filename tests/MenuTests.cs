/*
 * Drives the menu and shop windows through Play's command strings and checks three things: the
 * screen text from Play.Show, the audio singleton, and the PlayerPrefs JSON the game writes. Each
 * test starts with Play.Launch, so it gets its own empty prefs file and freshly reset game
 * statics. The shop tests subscribe to StoreEvents before tapping. They set SoomlaStore.TestPaid
 * to choose whether a purchase is cancelled or completes.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using Xunit;

public class MenuTests
{
	[Fact]
	public void OptionsTurnMusicAndSoundsOffSaveThemAndGoBack()
	{
		Play.Launch();
		// The waits let the main menu and then the options window open before the taps. On a fresh
		// save, one tap each turns music and sounds from on to off.
		Play.Do("wait 2", "tap OpenOptions", "wait 1", "tap TurnMusic", "tap TurnSounds");
		string screen = Play.Show();
		Assert.Contains("windows: MAIN_MENU, OPTIONS", screen);
		Assert.Contains("MusicButton shows music_off", screen);
		Assert.Contains("SoundsButton shows sound_off", screen);
		Assert.Contains("music: Menu at volume 0.00", screen);
		// Sound effects are checked through the Coin source on the SwapAudio singleton, because
		// the screen text only reports the music.
		Assert.Equal(0f, Singleton<SwapAudio>.GetInstance().Sources.First(s => s.name == "Coin").volume);
		// Both settings are stored as the strings "True" or "False" inside the JSON saved under
		// the Playerinfo key.
		Assert.Equal("False", Play.Saved("Playerinfo")["Music"].GetString());
		Assert.Equal("False", Play.Saved("Playerinfo")["Sounds"].GetString());

		// A second TurnMusic turns music back on, and StartHiding closes the options window; the
		// 1.5 second wait lets it finish hiding.
		Play.Do("tap TurnMusic", "tap StartHiding", "wait 1.5");
		screen = Play.Show();
		Assert.Contains("windows: MAIN_MENU", screen);
		Assert.DoesNotContain("OPTIONS", screen);
		Assert.Contains("music: Menu at volume 0.88", screen);
		Assert.Equal("True", Play.Saved("Playerinfo")["Music"].GetString());
	}

	[Fact]
	public void ShopProductsReachTheStoreUnpaidChangeNothingAndCloseToTheMenu()
	{
		Play.Launch();
		Play.Do("wait 2", "tap OpenCharSelection", "wait 1");
		// The handlers record item ids in firing order, so the later asserts check both which
		// products were asked for and their order.
		List<string> asked = new List<string>(), cancelled = new List<string>();
		StoreEvents.OnMarketPurchaseStarted += item => asked.Add(item.ItemId);
		StoreEvents.OnMarketPurchaseCancelled += item => cancelled.Add(item.ItemId);
		bool restored = false;
		StoreEvents.OnRestoreTransactionsFinished += ok => restored = true;
		Assert.Contains("windows: SHOP", Play.Show());

		// TestPaid is left unset, so every purchase is cancelled, and RestorePurchases still
		// reports its restore as finished.
		Play.Do("tap BuyPowerUpPack", "tap RemoveAds", "tap BuyAllChars", "tap WomboCombo", "tap RestorePurchases");
		string[] products = { CONSTANTS.POWER_PACK, CONSTANTS.NO_ADS, CONSTANTS.ALL_CHARS, CONSTANTS.ALL_CHARS_NO_ADS };
		Assert.Equal(products, asked);
		Assert.Equal(products, cancelled);
		Assert.True(restored);
		// A cancelled purchase changes nothing: two characters stay unlocked, ads stay on and one
		// freeze remains, as on a fresh save.
		Assert.Equal(2, Play.Saved("Characters").Count(c => c.Value.GetString() == "True"));
		Assert.True(GameManager.SHOW_ADS);
		Assert.Equal(1, Play.Game.mI_FreezePowerUps);

		Play.Do("tap Close", "wait 1");
		Assert.Contains("windows: MAIN_MENU", Play.Show());
	}

	[Fact]
	public void PaidPowerPackAndCharactersWithNoAdsTakeEffect()
	{
		Play.Launch();
		// The 300 coins are written before Relaunch so the game loads them at startup, and the
		// last assert checks that this amount is unchanged.
		Play.WriteSave("Playerinfo", "{\"Coins\":\"300\"}");
		Play.Relaunch();
		Play.Do("wait 2", "tap OpenCharSelection", "wait 1");
		// From here every purchase completes, so both the pack and the all-characters-without-ads
		// product take effect.
		SoomlaStore.TestPaid = true;
		Play.Do("tap BuyPowerUpPack", "tap WomboCombo");
		Dictionary<string, System.Text.Json.JsonElement> info = Play.Saved("Playerinfo");
		// After the pack, each of the three power-up counts is saved as "6".
		Assert.Equal(new[] { "6", "6", "6" }, new[] { info["Freeze"].GetString(), info["Sand"].GetString(), info["Shield"].GetString() });
		Assert.Equal("False", info["ShowAds"].GetString());
		Assert.All(Play.Saved("Characters"), c => Assert.Equal("True", c.Value.GetString()));

		// With every character owned, the coins at game over unlock nothing and are kept.
		Play.Do("tap Close", "wait 1");
		Play.PlayToGameOver();
		Play.Do("tap UnlockNewChar", "wait 1");
		Assert.Contains("windows: GAME_OVER", Play.Show());
		Assert.Equal("300", Play.Saved("Playerinfo")["Coins"].ToString());
	}
}
