/*
 * Drives the research panel with typed clicks to check gem-priced research and gold-priced skill
 * upgrades. It also checks the answers Program.Run gives when a click reaches a closed panel, a
 * disabled button or a hidden one.
 */
using Xunit;

public class ResearchTests : GameTest
{
	/// <summary>
	/// Fetched on each use, so it reads the panel of the scene built by the latest Game.Start.
	/// </summary>
	static ResearchPanel panel { get { return (ResearchPanel)Program.Find("ResearchPanel", 0); } }

	[Fact]
	public void ResearchCostsGemsRaisesDamageAndPricesTheNextLevel()
	{
		Game.Start();
		Tower hero = TowerManager.Instance.listTowers[0];
		double dps = hero.getDps(true, false, false);
		game.resGems = 100;
		Assert.StartsWith("panel closed", Program.Run("click ResearchPanel.clickedResearchUpgrade 1"));
		Assert.Equal(0, game.resLvlDamage);
		Game.Run("click UIManager.clickedResearchPanelButton 0");
		Assert.True(panel.resButton1.enabled);
		Game.Run("click ResearchPanel.clickedResearchUpgrade 1");
		Assert.Equal(1, game.resLvlDamage);
		// The first damage level takes 50 of the 100 gems. The next level is priced at 55, more
		// than the 50 left, so the button disables.
		Assert.Equal(50, game.resGems);
		Assert.Equal("55", panel.resButtonCost1.text);
		Assert.False(panel.resButton1.enabled);
		Assert.StartsWith("button disabled", Program.Run("click ResearchPanel.clickedResearchUpgrade 1"));
		Assert.Equal(50, game.resGems);
		Assert.True(hero.getDps(true, false, false) > dps);
	}

	[Fact]
	public void SkillUpgradeCostsGoldAndUnlocksWithTheHighestWave()
	{
		Game.Start();
		game.resGold = 400;
		Game.Run("click UIManager.clickedResearchPanelButton 0");
		// Skill 1 stays covered while the highest wave is 0.
		Assert.True(panel.skillCoverLocked1.activeSelf);
		Assert.StartsWith("button hidden", Program.Run("click ResearchPanel.clickedSkillUpgrade 1"));
		Assert.Equal(400, game.resGold);
		game.statHighestWave = 1;
		game.resLvlSkill1 = 2;
		// Switching to tab 1 and back to tab 0 redraws the panel with the new wave and level.
		Game.Run("click UIManager.clickedResearchPanelButton 1", "click UIManager.clickedResearchPanelButton 0");
		Assert.False(panel.skillCoverLocked1.activeSelf);
		Assert.True(panel.skillButton1.enabled);
		Game.Run("click ResearchPanel.clickedSkillUpgrade 1");
		Assert.Equal(3, game.resLvlSkill1);
		// Going from level 2 to 3 costs 330 of the 400 gold, leaving 70, which is too little for
		// the next level.
		Assert.Equal(70, game.resGold);
		Assert.False(panel.skillButton1.enabled);
	}
}
