/*
 * Covers rules that gate what a player may open: tutorial lockouts, locked heroes, main menu tabs,
 * the server auto-ban, auto restart after defeat and the tournament reward tables. Clicks here go
 * through Game.Run, so each is accepted, and the rule shows only in the panel state read
 * afterwards.
 */
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void DuringTheTutorialModesAndHeroInfoStayShut()
	{
		Game.Start();
		// With tournStatus 1, the tournament panel opens in TournamentTests. Here the first hero
		// is not yet built, so the tutorial is still running.
		game.tournStatus = 1;
		Game.Run("click UIManager.clickedTournButton", "click UIManager.clickedOpenOrcHordePanel", "click UIManager.clickedOpenChallengeMapPanel",
			"click UIManager.clickedOpenBossRushPanel", "click TowerManager.clickedTowerPlacement 0", "click TowerBuildCell.clickedCell 0");
		Assert.False(ui.tournPanel.activeSelf);
		Assert.False(ui.orcHordePanel.activeSelf);
		Assert.False(ui.challengeMapPanel.activeSelf);
		Assert.False(ui.bossRushPanel.activeSelf);
		Assert.False(TowerManager.Instance.infoTowerMenu.activeSelf);
	}

	[Fact]
	public void LockedHeroesOpenNoInfo()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		// View cell 3 opens no info while that hero is locked. Cell 0, the hero built in the
		// tutorial, does.
		Game.Run("click TowerManager.clickedTowerPlacement 0", "click TowerBuildCell.clickedCell 3", "click UIManager.openMainMenu", "click TowerViewCell.clickedCell 3");
		Assert.False(TowerManager.Instance.infoTowerMenu.activeSelf);
		Game.Run("click TowerViewCell.clickedCell 0");
		Assert.True(TowerManager.Instance.infoTowerMenu.activeSelf);
	}

	[Fact]
	public void MainMenuHeaderTabsShowTheirOwnPanelAndTitle()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		Game.Run("click UIManager.openMainMenu", "click UIManager.clickedMenuHeaderButton mainMenuButtons.2");
		Assert.True(ui.mainMenuPanels[2].activeSelf);
		Assert.Equal(ui.mainMenuTitles[2], ui.mainMenuTitle.text);
		// The store button shows panel 4 and hides panel 2, the tab that was open.
		Game.Run("click UIManager.clickedIapAdStoreButton");
		Assert.True(ui.mainMenuPanels[4].activeSelf);
		Assert.False(ui.mainMenuPanels[2].activeSelf);
		Game.Run("click UIManager.clickedExitButton mainMenu");
		Assert.False(ui.mainMenu.activeSelf);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(30 * 3600, false)]
	public void ManyGemsEarlyBanFromTheServer(int timePlayed, bool banned)
	{
		Game.Start();
		// 95000 gems with no time played sets the auto-ban and leaves the game disconnected from
		// PlayFab. After 30 hours played the same gems raise nothing.
		game.resGems = 95000;
		game.statTimePlayed = timePlayed;
		Game.Run("wait 21");
		Assert.Equal(banned, game.isAutoBanned);
		Assert.Equal(!banned, LoginManager.Instance.isConnectedPlayfab);
	}

	[Fact]
	public void DefeatAutoRestartsAfterItsCountdownKeepingHeroes()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		game.statPrestiges = 1;
		game.settingsAutoRestart = true;
		// Moves the hero away so that the wave is lost within 15 seconds.
		TowerManager.Instance.listTowers[0].transform.position = new UnityEngine.Vector3(0f, 65f, 0f);
		Game.Run("wait 15");
		Assert.True(ui.defeatPanel.activeSelf);
		// Forty seconds after defeat the restart has not happened yet. Twelve seconds more raises
		// the prestige count, and the hero is back on place 2.
		Game.Run("wait 40");
		Assert.Equal(1, game.statPrestiges);
		Game.Run("wait 12");
		Assert.Equal(2, game.statPrestiges);
		Assert.Equal(2, TowerManager.Instance.listTowers[0].onPlaceNum);
	}

	[Theory]
	[InlineData(6, 20, 6)]
	[InlineData(3, 0, 1)]
	public void TournamentPlaceMapsToItsRewardRow(int bracket, int place, int row)
	{
		Game.Start();
		TournamentPanel panel = (TournamentPanel)Program.Find("TournamentPanel", 0);
		// getBracketPlacement reads savedYourPos. Place 20 in bracket 6 maps to row 6, and place 0
		// in bracket 3 maps to row 1.
		panel.savedYourPos = place;
		Assert.Equal(row, panel.getBracketPlacement(bracket));
	}

	[Fact]
	public void SecondPlaceInBracketThreePaysItsRow()
	{
		Game.Start();
		TournamentPanel panel = (TournamentPanel)Program.Find("TournamentPanel", 0);
		// Reads the common, uncommon, rare, ultra and legendary card counts for bracket 3, place
		// 2.
		Assert.Equal(new[] { 18, 10, 8, 6, 2 }, new[] { panel.getCommonReward(3, 2), panel.getUncommonReward(3, 2), panel.getRareReward(3, 2), panel.getUltraReward(3, 2), panel.getLegendaryReward(3, 2) });
	}
}
