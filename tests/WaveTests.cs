/*
 * Drives the game through a test harness to check wave flow: Game.Start sets up a run, Game.Run
 * feeds commands such as placing the first hero, "wait N" seconds or "click" handlers, and the
 * asserts read the shared game, ui, EnemyManager and TowerManager state. Tests cover spawning,
 * kills, defeat panels, continuing and prestige.
 */
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
	[Fact]
	public void HeroKillsTheWaveForGoldAndTheNextWaveComes()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		Assert.Equal(5, EnemyManager.Instance.listCurrEnemies.Count);
		Enemy first = EnemyManager.Instance.listCurrEnemies[0];
		float x = first.transform.position.x;
		Game.Run("wait 2");
		// Enemies advance along +x, so after two seconds the first one must have moved right.
		Assert.True(first.transform.position.x > x);
		Game.Run("wait 10");
		// Ten more seconds let the hero kill all five for gold, which advances to wave 2 and
		// spawns a fresh five.
		Assert.Equal(2, game.onWaveNum);
		Assert.Equal(5, game.statEnemiesKilled);
		Assert.True(game.resGold > 0);
		Assert.Equal(5, EnemyManager.Instance.listCurrEnemies.Count);
	}

	/// <summary>
	/// Wave 13 gives 6 enemies and waves 20 and 21 give 7; the last enemy is the boss on wave 20
	/// and a mini-boss on wave 5.
	/// </summary>
	[Theory]
	[InlineData(3, 5, false, false, true)]
	[InlineData(5, 5, false, true, false)]
	[InlineData(13, 6, false, false, true)]
	[InlineData(20, 7, true, false, false)]
	[InlineData(21, 7, false, false, false)]
	public void WaveSizeGrowsEveryTenWavesAndEndsWithItsBoss(int wave, int count, bool boss, bool miniBoss, bool chestMimic)
	{
		Game.Start();
		// Clearing first means the count reflects only what spawnNewWave adds.
		EnemyManager.Instance.listCurrEnemies.Clear();
		game.onWaveNum = wave;
		EnemyManager.Instance.spawnNewWave();
		Assert.Equal(count, EnemyManager.Instance.listCurrEnemies.Count);
		Enemy last = EnemyManager.Instance.listCurrEnemies[count - 1];
		Assert.Equal(boss, last.isBoss);
		Assert.Equal(miniBoss, last.isMiniBoss);
		Assert.Equal(chestMimic, EnemyManager.Instance.listCurrEnemies.Exists(e => e.isChestMimic));
	}

	[Fact]
	public void NewPlayerLeakOpensNewPlayerDefeatAndRestartsTheWave()
	{
		Game.Start();
		// With no hero and no prestiges, leaked enemies open the new-player defeat panel rather
		// than the normal one.
		Game.Run("wait 20");
		Assert.True(ui.defeatNewPlayerPanel.activeSelf);
		Assert.False(ui.defeatPanel.activeSelf);
		Game.Run("click UIManager.clickedRestartWaveNewPlayer");
		Assert.False(ui.defeatNewPlayerPanel.activeSelf);
		Assert.Equal(5, EnemyManager.Instance.listCurrEnemies.Count);
		Assert.Equal(1, game.onWaveNum);
	}

	[Fact]
	public void ContinueAfterDefeatHalvesTheWave()
	{
		Game.Start();
		game.statPrestiges = 1;
		game.onWaveNum = 37;
		Game.Run("wait 20");
		Assert.True(ui.defeatPanel.activeSelf);
		Assert.False(ui.defeatNewPlayerPanel.activeSelf);
		Game.Run("click UIManager.buttonDefeatContinue", "wait 5.1");
		// Wave 37 halves to 19, rounding 18.5 up, with the boss-rush limit at 15.
		Assert.Equal(19, game.onWaveNum);
		Assert.Equal(15, game.maxBossRushWave);
		Assert.Equal(game.calcNewEnemyHp(10, 1, 19), game.baseEnemyHp);
		Assert.False(ui.defeatPanel.activeSelf);
	}

	[Theory]
	[InlineData(true, 2)]
	[InlineData(false, 0)]
	public void PrestigeStartsAgainOnTheNextMapKeepingHeroesOnlyIfAsked(bool keep, int placeNum)
	{
		Game.Start();
		Game.Run(Game.firstHero);
		game.onWaveNum = 30;
		// The bool goes into the command text as a click argument, and 5.1 seconds lets the
		// restart finish.
		Game.Run("click UIManager.buttonDefeatRestart " + keep, "wait 5.1");
		Assert.Equal(1, game.statPrestiges);
		Assert.Equal(1, game.onMapNum);
		Assert.Equal(15, game.maxBossRushWave);
		Assert.Equal(placeNum, TowerManager.Instance.listTowers[0].onPlaceNum);
		Assert.Equal(keep, TowerManager.Instance.listPlacementsIslands[1].thisTower != null);
		Assert.Equal(1, game.onWaveNum);
	}
}
