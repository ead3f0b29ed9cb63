using System.Linq;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void LaunchReachesTheMainMenuWithItsMusic()
	{
		Play.Launch();
		Play.Do("wait 2");
		string screen = Play.Show();
		Assert.Contains("windows: MAIN_MENU", screen);
		Assert.Contains("music: Menu at volume 0.88", screen);

		// After its entry the Play button pulses about its size and never scales back to zero.
		UnityEngine.Transform playButton = Singleton<WindowManager>.GetInstance().Windows.OfType<MainMenuWindow>().First().PlayButton.transform;
		for (int frame = 0; frame < 30; frame++)
		{
			Play.Do("wait 0.05");
			Assert.InRange(playButton.localScale.x, 0.999f, 1.101f);
		}
	}
}
