using Xunit;

public class TutorialTests
{
	[Fact]
	public void NewPlayerIsLedToBuildTheFirstHeroAndTheTutorialEnds()
	{
		Game.Start();
		Assert.Equal("1", Game.Show("DataManager.onTutNum"));
		Game.Run(Game.firstHero[0], Game.firstHero[1], Game.firstHero[2]);
		Assert.Equal("4", Game.Show("DataManager.onTutNum"));
		Game.Run(Game.firstHero[3]);
		Assert.Equal("5", Game.Show("DataManager.onTutNum"));
		Assert.Equal("2", Game.Show("Tower.onPlaceNum"));
		Assert.Equal("1", Game.Show("TowerManager.numActiveTowers"));
		Game.Run(Game.firstHero[4..]);
		Assert.Equal("99", Game.Show("DataManager.onTutNum"));
	}
}
