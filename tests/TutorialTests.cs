/*
 * Runs the first-hero clicks in slices and reads fields through show commands. The tutorial step
 * goes 1, 4, 5 and then 99 once the tutorial ends.
 */
using Xunit;

public class TutorialTests
{
	[Fact]
	public void NewPlayerIsLedToBuildTheFirstHeroAndTheTutorialEnds()
	{
		Game.Start();
		Assert.Equal("1", Game.Show("DataManager.onTutNum"));
		Game.Run(Game.firstHero[..5]);
		Assert.Equal("4", Game.Show("DataManager.onTutNum"));
		Game.Run(Game.firstHero[5]);
		Assert.Equal("5", Game.Show("DataManager.onTutNum"));
		Assert.Equal("2", Game.Show("Tower.onPlaceNum"));
		Assert.Equal("1", Game.Show("TowerManager.numActiveTowers"));
		Game.Run(Game.firstHero[6..]);
		Assert.Equal("99", Game.Show("DataManager.onTutNum"));
	}
}
