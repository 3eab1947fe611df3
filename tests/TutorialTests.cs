using Xunit;

public class TutorialTests
{
	public static readonly string[] firstHero =
	{
		"click UIManager.openMainMenu",
		"click TowerInfoMenu.clickExitButton",
		"click TowerManager.clickedTowerPlacement 1",
		"click TowerBuildCell.clickedBuild 0",
	};

	[Fact]
	public void NewPlayerBuildsFirstHeroAndWavesAdvance()
	{
		Game.Start();
		Game.Run(firstHero);
		for (int i = 0; i < 5; i++)
		{
			Game.Run("click UIManager.tutContinueButton");
		}
		Assert.Equal("99", Game.Show("DataManager.onTutNum"));
		Game.Run("wait 20");
		Assert.NotEqual("1", Game.Show("GameManager.onWaveNum"));
		Assert.NotEqual("0", Game.Show("GameManager.statEnemiesKilled"));
	}
}
