using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The start's own commands, as a player types them.</summary>
public class StartTests : Play
{
	[Fact]
	public void showTellsWhereTheFishTheMoonAndThePauseButtonAreAndHowDarkItIs()
	{
		GameObject fish = firstFish();
		Program.run("show");
		Vector3 place = fish.transform.position;
		Assert.Contains(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0.00}, {2:0.00}) alpha 1.00", fish.name, place.x, place.y), heard);
		Assert.Contains("  moon at (26.00, ", heard);
		Assert.Contains("  pauseButton at (-1.60, 4.40) alpha ", heard);
		DayNightManager.instance.changeDayTime(DAY_TIME.NIGHT);
		wait(NinjaData.DAY_AND_NIGHT_ANIMATION_SPEED + 0.1f);
		Program.run("show");
		Assert.Contains(", night 1.00, time scale ", heard);
	}

	[Fact]
	public void aLineThatCanNotBeReadIsAnsweredAndPlayGoesOn()
	{
		foreach (string line in new string[] { "wait abc", "key Foo", "seed 99999999999", "jump" })
		{
			Assert.False(Program.run(line));
		}
		Assert.True(Program.run("key Escape"));
		Assert.True(Application.quitRequested);
	}
}
