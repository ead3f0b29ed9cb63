/*
 * Checks what survives Play.Relaunch, which keeps the PlayerPrefs file but resets the game's
 * statics as a new process would. It also checks how loading handles malformed and older saves.
 * Saves are seeded with Play.WriteSave before Relaunch and read back through Play.Saved.
 */
using System;
using System.Globalization;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void ProgressSurvivesARelaunch()
	{
		Play.Launch();
		Play.Do("wait 2", "tap OpenCharSelection", "wait 1");
		// Only BuyAllChars is paid for; TestPaid is switched off again so that no later tap buys
		// anything.
		SoomlaStore.TestPaid = true;
		Play.Do("tap BuyAllChars");
		SoomlaStore.TestPaid = false;
		// Music is turned off here so the menu can show it still at volume 0 after the relaunch.
		Play.Do("tap Close", "wait 1", "tap OpenOptions", "wait 1", "tap TurnMusic", "tap StartHiding");
		Play.PlayToGameOver();
		// The drag of -150 scrolls the character picker before PickPlayer, and Elf is the sprite
		// expected after the relaunch.
		Play.Do("tap TakePromo", "wait 2", "tap OpenCharacterPick", "wait 1", "drag -150", "wait 0.5", "tap PickPlayer", "wait 0.5");
		Play.TakeRealDoor();
		Play.TakeRealDoor();
		Play.TakeTrapDoor();
		Play.Do("wait 2");

		Play.Relaunch();
		Play.Do("wait 2");
		Assert.Contains("music: Menu at volume 0.00", Play.Show());
		Play.StartRun();
		// The best of 2 comes from the second run, which passed two real doors before its trap;
		// the first run scored only 1.
		Assert.Contains("run: playing, score 0, coins 50, best 2", Play.Show());
		Assert.Contains("music: Gameplay at volume 0.00", Play.Show());
		Assert.Equal("Elf", Play.Run.playerController.myRenderer.sprite.name);
		Play.TakeRealDoor();
		Play.TakeTrapDoor();
		Play.Do("wait 7", "tap OpenCharacterPick", "wait 1");
		Assert.All(Singleton<WindowManager>.GetInstance().AllCharactersWindow.mL_Chars, c => Assert.True(c.mB_IsEnabled));
	}

	[Theory]
	[InlineData("HighScore", "Highscore has an incorrect format")]
	[InlineData("Coins", "Money has an incorrect format")]
	public void ABadNumberInTheSavedInfoIsLoggedAndTheMenuStillOpens(string key, string logged)
	{
		Play.Launch();
		// The bad number sits next to a valid Sand value, so the test can show the rest of the
		// record still loads.
		Play.WriteSave("Playerinfo", "{\"" + key + "\":\"12x\",\"Sand\":\"3\"}");
		Play.Relaunch();
		Play.Do("wait 2");
		Assert.Contains(Play.Log, line => line.Contains(logged));
		// StartsWith also proves the main menu is the only window open.
		Assert.StartsWith("windows: MAIN_MENU" + Environment.NewLine, Play.Show());
		Play.StartRun();
		Assert.Contains("SandLabel: 3", Play.Show());
	}

	[Fact]
	public void AnOldSaveWithPirateResetsTheCharacters()
	{
		Play.Launch();
		Play.WriteSave("Characters", "{\"Santa\":\"True\",\"Pirate\":\"True\",\"Husky\":\"True\"}");
		Play.Relaunch();
		var saved = Play.Saved("Characters");
		// The keys become exactly CHAR_UNLOCK_KEYS, in that order; Pirate and Husky are not kept
		// as unlocked, and only Santa and Elf end up true.
		Assert.Equal(CONSTANTS.CHAR_UNLOCK_KEYS, saved.Keys);
		Assert.Equal(new[] { "Santa", "Elf" }, saved.Where(c => c.Value.GetString() == "True").Select(c => c.Key));
	}

	[Fact]
	public void SetNotificationSavesTheNextGiftHalfAnHourAhead()
	{
		Play.Launch();
		Play.Do("wait 2");
		// The time is taken before the call, so the saved time falls 30 minutes ahead of it,
		// within the 0.1 minute tolerance.
		DateTime now = DateTime.UtcNow;
		Play.Game.SetNotification("You can win more money now!");
		DateTime next = DateTime.Parse(Play.Saved("Playerinfo")["NextGift"].GetString(), CultureInfo.CurrentCulture);
		Assert.InRange((next - now).TotalMinutes, 29.9, 30.1);
	}
}
