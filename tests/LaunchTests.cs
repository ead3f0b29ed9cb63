using Xunit;

public class LaunchTests
{
	[Fact]
	public void J1_LaunchReachesTheMainMenuWithItsMusic()
	{
		Play.Launch();
		Play.Do("wait 2");
		string screen = Play.Show();
		Assert.Contains("windows: MAIN_MENU", screen);
		Assert.Contains("music: Menu at volume 0.88", screen);
	}
}
