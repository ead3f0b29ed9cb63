/*
 * Checks the rules the game rests on: door layout, lava speed in rooms and corridors, corridor
 * obstacles, the game-over coin bar and ads after a purchase. Seeded tests call Random.InitState
 * before Launch, so the same rooms are generated each time. The room numbers in the comments hold
 * only for those seeds. Lava speed is read from the world generator's lava and compared to four
 * decimals.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// The rules the game rests on, checked where they could break.
/// </summary>
public class RuleTests
{
	static WorldGenerator World { get { return Play.Run.worldGenerator; } }

	static void StartSeededRun(int seed)
	{
		// The seed is set before Launch; Relaunch resets the game's static fields and leaves
		// Unity's random state as it is.
		Random.InitState(seed);
		Play.Launch();
		Play.StartRun();
	}

	[Fact]
	public void EveryRoomHasExactlyOneRealDoorWhereTheRoomSaysItIs()
	{
		// Seed 2: rooms of both styles and a corridor within the first 22 rooms.
		StartSeededRun(2);
		for (int score = 0; score < 22; score++)
		{
			RoomInfo room = World.currentRoom;
			// A door is real when it is active and not a trap, so the assert demands exactly one
			// such door, on the side that doorDirection names.
			DIRECTION[] real = Enumerable.Range(0, 4).Select(side => (DIRECTION)side)
				.Where(side => room.mA_Doors[(int)side].gameObject.activeSelf && !room.IsDoorTrap(side)).ToArray();
			Assert.Equal(new[] { room.doorDirection }, real);
			// The score counts the real doors passed, so before the nth door it equals n.
			Assert.Equal(score, Play.Run.mI_Score);
			Play.TakeRealDoor();
		}
		Assert.True(Play.Run.mB_isPlaying);
	}

	[Fact]
	public void LavaRunsAt85PercentBelowScore20()
	{
		// Seed 16: no corridor within the first 22 rooms.
		StartSeededRun(16);
		for (int score = 1; score <= 21; score++)
		{
			Play.TakeRealDoor();
			Assert.False(World.currentRoom.mB_isLarge);
			// Below score 20 the speed is 1.05 × 0.85 = 0.8925; at scores 20 and 21 it is the full
			// 1.05.
			Assert.Equal(score < 20 ? 1.05f * 0.85f : 1.05f, World.mC_Lava.mF_Speed, 4);
		}
	}

	[Fact]
	public void CorridorLavaIsSlowerAndAFreezeThereStopsIt()
	{
		// Seed 2: rooms 12 to 14 are a corridor.
		StartSeededRun(2);
		for (int score = 1; score <= 15; score++)
		{
			Play.TakeRealDoor();
			// In a corridor the speed is 0.95 × 0.85 = 0.8075, and in a normal room 0.8925.
			float expected = World.currentRoom.mB_isLarge ? 0.95f * 0.85f : 1.05f * 0.85f;
			// The freeze tapped in room 12, the corridor's first room, holds the lava at 0 through
			// rooms 13 and 14. Room 15 is a normal room again, so it expects 0.8925.
			if (score > 12 && World.currentRoom.mB_isLarge)
				expected = 0f;
			Assert.Equal(expected, World.mC_Lava.mF_Speed, 4);
			if (score == 12)
				Play.Do("tap UseFreeze");
		}
	}

	[Fact]
	public void ACorridorObstacleSweepsAcrossAndKillsThePlayerBeforeTheLava()
	{
		StartSeededRun(2);
		for (int score = 1; score <= 12; score++)
			Play.TakeRealDoor();
		Assert.True(World.currentRoom.mB_isLarge);
		Assert.Contains("obstacle ", Play.Show());
		Play.Do("wait 2.5");
		Assert.Contains("player Death", Play.Show());
		// The lava is still more than 0.5 from the origin, so the obstacle, not the lava, killed
		// the player.
		Assert.True(World.mC_Lava.transform.position.magnitude > 0.5f);
	}

	[Fact]
	public void CoinBarMapsCoinsOntoTheBarAndOnlyTheFirstRewardIsBig()
	{
		Play.Launch();
		Play.PlayToGameOver();
		GameOverWindow over = GameOverWindow.Instance;
		Play.Do("tap TakePromo", "wait 2");
		// 50 coins on a bar of 250 gives a fill of 50 / 250 = 0.2, and the marker's x is mapped
		// onto the bar with the same numbers.
		Assert.Equal(0.2f, over.mT_CoinsFill.GetComponent<UISprite>().fillAmount, 3);
		Assert.Equal(Math2D.Map(50, 0, 250, over.progressBaseOrigin, over.progressBaseMax), over.mT_CoinProgressPosition.transform.localPosition.x, 3);

		// The coin video doubles the total to 100, which gives a fill of 100 / 250 = 0.4.
		Play.Do("tap PlayVideo Coins", "wait 2");
		Assert.Contains("mLabel_CoinsLabel: 100", Play.Show());
		Assert.Equal(0.4f, over.mT_CoinsFill.GetComponent<UISprite>().fillAmount, 3);
		Assert.Equal(-0.2f, over.mT_CoinProgressPosition.transform.localPosition.x, 3);

		// The replay's game over adds no big reward, so the bar still shows 100 coins.
		Play.ReplayToGameOver();
		Assert.Equal(0.4f, over.mT_CoinsFill.GetComponent<UISprite>().fillAmount, 3);
		Assert.Equal(-0.2f, over.mT_CoinProgressPosition.transform.localPosition.x, 3);
	}

	[Fact]
	public void NoAdsAfterBuyingNoAds()
	{
		Play.Launch();
		Play.Do("wait 2", "tap OpenCharSelection", "wait 1");
		SoomlaStore.TestPaid = true;
		Play.Do("tap RemoveAds", "tap Close", "wait 1");
		int shown = 0;
		// Interstitial closes and video starts are both counted; the previous OnVideoStarted
		// handler is kept and still called.
		ChartboostSDK.Chartboost.didCloseInterstitial += location => shown++;
		System.Action started = AdColony.OnVideoStarted;
		AdColony.OnVideoStarted = () => { shown++; started(); };
		Play.PlayToGameOver();
		Play.ReplayToGameOver();
		Play.ReplayToGameOver();
		Assert.Equal(0, shown);
	}
}
