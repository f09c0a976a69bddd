using Xunit;

/// <summary>
/// Rules of the game's code that need no scene.
/// </summary>
public class RuleTests
{
	[Fact]
	public void ConvertToTimeRoundsMinutesAndSecondsDown ()
	{
		UIManager ui = new UnityEngine.GameObject("UI").AddComponent<UIManager>();
		Assert.Equal("2:05", ui.ConvertToTime(125.7f));
		Assert.Equal("0:59", ui.ConvertToTime(59.99f));
	}
}
