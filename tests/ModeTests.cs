/*
 * Plays the timed side modes after the first hero is built: challenge map, boss rush, orc horde,
 * the artifact button and the epic boss. Each test forces progress fields on GameManager, such as
 * highest wave or research damage, so the mode opens and enemies die within the waits. It then
 * reads panel and manager state through the same typed clicks a player uses.
 */
using Xunit;

public class ModeTests : GameTest
{
	[Fact]
	public void ChallengeMapPlaysOncePerDayAndPaysOrbsForKills()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		// Highest wave 80 enables the challenge map's play button, and damage research 1000 lets
		// the hero kill its enemies within the waits.
		game.statHighestWave = 80;
		game.resLvlDamage = 1000;
		Game.Run("wait 21", "click UIManager.clickedOpenChallengeMapPanel");
		Assert.True(ui.challengeMapPlayButton.enabled);
		Game.Run("click UIManager.clickedPlayChallengeMap", "wait 5.1");
		Assert.True(ui.isPlayingChallengeMap);
		Assert.True(EnemyManager.Instance.challengeEnemyHp > 10);
		Game.Run("click TowerManager.clickedTowerPlacement 21", "click TowerBuildCell.clickedBuild 0");
		// Clicking placement 21 on the challenge map is recorded on the hero as challenge spot 2.
		Assert.Equal(2, TowerManager.Instance.listTowers[0].onPlaceNumChallenge);
		Game.Run("click UIManager.clickedChallengeMapStartButton", "wait 10");
		Assert.True(EnemyManager.Instance.challengeMapEnemyCount > 0);
		Assert.True(EnemyManager.Instance.challengeKills > 0);
		// With kills forced to 100, ending the map pays a known 152 orbs and sets the kill record
		// to 100.
		EnemyManager.Instance.challengeKills = 100;
		Game.Run("click UIManager.endChallengeMap");
		Assert.Equal(152, game.resOrbs);
		Assert.Equal(100, game.challengeMapKillRecord);
		Game.Run("click UIManager.clickedContinueChallengeMap", "wait 5.1");
		Assert.False(ui.isPlayingChallengeMap);
		Game.Run("click UIManager.clickedOpenChallengeMapPanel");
		// Once played, the map's play button stays disabled for the rest of the day.
		Assert.False(ui.challengeMapPlayButton.enabled);
	}

	[Fact]
	public void BossRushSkipsToTheNextBossWaveUpToItsLimit()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		game.onWaveNum = 2;
		Game.Run("click UIManager.clickedPlayBossRushButton");
		// With no highest wave set, the boss rush click leaves the mode inactive.
		Assert.False(ui.bossRushActive);
		game.statHighestWave = 100;
		game.maxBossRushWave = 10;
		Game.Run("click UIManager.clickedPlayBossRushButton");
		Assert.True(ui.bossRushActive);
		// Each completed wave jumps to the next boss wave, from 2 to 5 and then from 5 to 10.
		// There maxBossRushWave 10 ends the rush.
		game.completedWave();
		Assert.Equal(5, game.onWaveNum);
		game.completedWave();
		Assert.Equal(10, game.onWaveNum);
		Assert.False(ui.bossRushActive);
	}

	[Fact]
	public void OrcHordeSendsOrcsForThirtySecondsThenWaits()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		game.resLvlDamage = 1000;
		Game.Run("click UIManager.clickedOpenOrcHordePanel");
		Assert.True(ui.orcHordePlayButton.enabled);
		Game.Run("click UIManager.clickedPlayOrcHordeButton", "wait 10");
		Assert.True(game.statOrcHordeKills > 0);
		Assert.True(game.orcHordeActiveTime > 15 && game.orcHordeActiveTime < 25);
		// A remaining time of 1 runs out to exactly 0 during the 2 second wait.
		game.orcHordeActiveTime = 1;
		Game.Run("wait 2");
		Assert.Equal(0, game.orcHordeActiveTime);
		int orcs = EnemyManager.Instance.orcsInPlay;
		Game.Run("wait 3", "click UIManager.clickedOpenOrcHordePanel");
		// After the horde time ends, no further orcs arrive, so the count can only stay the same
		// or fall.
		Assert.True(EnemyManager.Instance.orcsInPlay <= orcs);
		Assert.False(ui.orcHordePlayButton.enabled);
	}

	[Fact]
	public void ArtifactButtonShowsOnceTheHighestWaveReachesTheNextArtifact()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		// A next-artifact wave of 1 is reached within 12 seconds of play. Wave 251 is not, so the
		// next completed wave hides the button.
		game.artNextLvl = 1;
		Game.Run("wait 12");
		Assert.True(ui.artifactButton.activeSelf);
		game.artNextLvl = 251;
		game.completedWave();
		Assert.False(ui.artifactButton.activeSelf);
	}

	[Fact]
	public void EpicBossFightsFromWaveTwentyFiveAndCarriesItsHpToTheNextFight()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		// Before wave 25 the play click leaves the epic boss panel open and starts no fight.
		Game.Run("click UIManager.clickedOpenButton epicBossPanel", "click EnemyManager.clickedPlayEpicBoss");
		Assert.True(ui.epicBossPanel.activeSelf);
		game.statHighestWave = 25;
		game.epicBossHp = 1000;
		game.checkTimes();
		Assert.Equal("Play!", ui.epicBossText.text);
		Game.Run("click EnemyManager.clickedPlayEpicBoss");
		Enemy boss = EnemyManager.Instance.listCurrEnemies.Find(e => e.isEpicBoss);
		Assert.False(ui.epicBossPanel.activeSelf);
		Assert.True(ui.epicBossIncomingPanel.activeSelf);
		Game.Run("wait 40");
		Assert.True(boss == null);
		// After 40 seconds the boss is gone, but part of its 1000 hp is kept for the next fight
		// and the panel shows a cooldown.
		Assert.InRange(game.epicBossHp, 1, 999);
		game.checkTimes();
		Assert.Equal("3h 59m", ui.epicBossText.text);
	}
}
