/*
 * Plays runs from the main menu and checks the tutorial, scoring, lava and the three HUD
 * power-ups. It reads the screen text, the lava's position and the saved JSON. LavaDistance is the
 * lava's distance from the world origin and shrinks as the lava moves in. Doors are taken with
 * Play.TakeRealDoor and Play.TakeTrapDoor, which read the current room to pick the swipe.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class RunTests
{
	static float LavaDistance { get { return Play.Run.worldGenerator.mC_Lava.transform.position.magnitude; } }

	[Fact]
	public void TutorialRunScoresTakesACoinAndATrapEndsIt()
	{
		Play.Launch();
		Play.StartRun();
		Assert.Contains("windows: TUTORIAL", Play.Show());
		// The tutorial's first room has only one open side, NORTH; the other three are walls.
		Assert.Contains("room InitialRoom: NORTH WorkshopDoor, EAST wall, SOUTH wall, WEST wall", Play.Show());

		List<DIRECTION> realDoors = new List<DIRECTION>();
		for (int room = 0; room < 4; room++)
		{
			realDoors.Add(Play.Run.worldGenerator.currentRoom.doorDirection);
			Play.TakeRealDoor();
		}
		// On a fresh save the tutorial's real doors turn clockwise: north, east, south, then west.
		Assert.Equal(new[] { DIRECTION.NORTH, DIRECTION.EAST, DIRECTION.SOUTH, DIRECTION.WEST }, realDoors);
		string screen = Play.Show();
		Assert.Contains("windows: none", screen);
		Assert.Contains("run: playing, score 4, coins 5", screen);
		// Passing the four tutorial rooms saves the Tutorial flag as "False", so the tutorial is
		// not shown again on the next launch.
		Assert.Equal("False", Play.Saved("Playerinfo")["Tutorial"].GetString());

		Play.TakeTrapDoor();
		Assert.Contains("player Death", Play.Show());
		// The game-over window opens only after the 1.5 second wait that follows the death.
		Play.Do("wait 1.5");
		screen = Play.Show();
		Assert.Contains("windows: GAME_OVER", screen);
		Assert.Contains("mL_Score: 4", screen);
		Assert.Contains("mL_HighScore: BEST: 4", screen);
		Assert.Contains("music: Menu", screen);
	}

	[Fact]
	public void LavaKillsAPlayerWhoWaitsAndAFreezeInTheFirstRoomOfAReplayKeepsItStill()
	{
		Play.Launch();
		Play.StartRun();
		// In the first room the lava does not move however long the player waits; it starts only
		// after the first door.
		Play.Do("wait 3");
		Assert.Contains("lava still", Play.Show());
		Play.TakeRealDoor();
		Assert.Contains("lava moving", Play.Show());
		// Six seconds of standing still in room 1 is enough for the lava to reach the player.
		Play.Do("wait 6");
		Assert.Contains("run: not playing, score 1", Play.Show());
		Assert.Contains("player Death", Play.Show());
		Play.Do("wait 1");
		Assert.Contains("windows: GAME_OVER", Play.Show());
		Assert.DoesNotContain("TUTORIAL", Play.Show());

		// A replay shows the tutorial window again, and a freeze used there keeps the first room's
		// lava still.
		Play.Do("wait 6", "tap Replay", "wait 1.5");
		Assert.Contains("windows: TUTORIAL", Play.Show());
		Play.Do("tap UseFreeze", "wait 3");
		Assert.Contains("lava still", Play.Show());
	}

	[Fact]
	public void FreezeSandClockAndShieldFromTheHud()
	{
		Play.Launch();
		Play.StartRun();
		Play.TakeRealDoor();

		Play.Do("tap UseFreeze", "wait 0.1");
		// The distance is sampled 0.1 s after the freeze. It is unchanged 1.8 s later and smaller
		// after 0.3 s more, so the freeze ends between those two samples.
		float frozenAt = LavaDistance;
		Play.Do("wait 1.8");
		Assert.Equal(frozenAt, LavaDistance);
		Play.Do("wait 0.3");
		Assert.True(LavaDistance < frozenAt);
		// The run starts with one freeze, so one use leaves the label at 0.
		Assert.Contains("FreezeLabel: 0", Play.Show());

		Play.TakeRealDoor();
		Play.Do("wait 0.5");
		float before = LavaDistance;
		Play.Do("wait 1");
		// One second of normal movement is measured first; with the sand clock, the same second
		// must cover half of it.
		float normal = before - LavaDistance;
		Play.Do("tap UseSandClock");
		before = LavaDistance;
		Play.Do("wait 1");
		Assert.Equal(normal / 2, before - LavaDistance, 3);
		Assert.Contains("SandLabel: 0", Play.Show());

		Play.TakeRealDoor();
		Play.Do("tap UseShield");
		// The shield absorbs this trap: the run goes on, and all three counts are now saved as
		// "0".
		Play.TakeTrapDoor();
		Assert.Contains("run: playing", Play.Show());
		Assert.Contains("ShieldLabel: 0", Play.Show());
		Dictionary<string, System.Text.Json.JsonElement> info = Play.Saved("Playerinfo");
		Assert.Equal(new[] { "0", "0", "0" }, new[] { info["Freeze"].GetString(), info["Sand"].GetString(), info["Shield"].GetString() });
		// With the shield spent, the next trap kills the player.
		Play.TakeTrapDoor();
		Assert.Contains("player Death", Play.Show());
	}

	[Fact]
	public void WithNoneLeftTheRunPausesForTheStoreAndGoesOn()
	{
		Play.Launch();
		Play.StartRun();
		Play.TakeRealDoor();
		Play.Do("tap UseShield");
		List<string> asked = new List<string>();
		// Each purchase is tagged with whether the run was running when it started, which shows if
		// the store paused it.
		StoreEvents.OnMarketPurchaseStarted += item => asked.Add(item.ItemId + (Play.Run.IsRunning ? " running" : " paused"));

		Play.TakeRealDoor();
		Play.Do("tap UseShield");
		// With no shields left, the tap starts a POWER_PACK purchase while the run is paused. The
		// purchase is cancelled, and the lava then moves again.
		Assert.Equal(new[] { CONSTANTS.POWER_PACK + " paused" }, asked);
		float before = LavaDistance;
		Play.Do("wait 0.5");
		Assert.True(LavaDistance < before);
		Assert.Contains("ShieldLabel: 0", Play.Show());

		SoomlaStore.TestPaid = true;
		// Once purchases are paid for, the same tap completes the pack and the run is left
		// running.
		Play.Do("tap UseShield");
		Assert.True(Play.Run.IsRunning);
		string screen = Play.Show();
		Assert.Contains("FreezeLabel: 6", screen);
		Assert.Contains("ShieldLabel: 5", screen);
	}
}
