/*
 * Checks saving on quit and loading on the next start in the same folder. It also checks that
 * statistics reach the PlayFab leaderboards and what timed features show when title data cannot be
 * reached.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class ServerAndSaveTests : GameTest
{
	[Fact]
	public void QuitSavesAndTheNextStartLoadsProgressAndHeroes()
	{
		Game.Start();
		string folder = Application.persistentDataPath;
		Game.Run(Game.firstHero);
		Game.Run("wait 12", "quit");
		int wave = game.onWaveNum;
		double gold = game.resGold;
		// Reusing the folder that quit saved into makes the second start load that save.
		Game.Start(folder);
		Assert.Equal(99, DataManager.Instance.onTutNum);
		Assert.Equal(wave, game.onWaveNum);
		Assert.Equal(gold, game.resGold);
		Assert.Equal(2, TowerManager.Instance.listTowers[0].onPlaceNum);
		// Place number 2 is index 1 in listTowerPlacements, and the loaded hero is linked back
		// from it.
		Assert.Same(TowerManager.Instance.listTowers[0], TowerManager.Instance.listTowerPlacements[1].thisTower);
	}

	[Fact]
	public void StatisticsReachTheLeaderboardsEveryMinute()
	{
		Game.Start();
		game.leadHighestWave = 7;
		Game.Run("wait 61");
		List<PlayerLeaderboardEntry> board = null;
		PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = "Highest Wave", MaxResultsCount = 100 }, r => board = r.Leaderboard, e => { });
		// After 61 seconds the value 7 for Highest Wave appears under the player's PlayFab id.
		Assert.Contains(board, e => e.PlayFabId == LoginManager.Instance.playFabID && e.StatValue == 7);
	}

	[Fact]
	public void WithoutTheServerTimedFeaturesShowNotAvailable()
	{
		// serverDown points title data at a file that is never created, so the login fails.
		Game.Start(null, true);
		Assert.False(LoginManager.Instance.isConnectedPlayfab);
		Assert.Equal("N/A", ui.tournamentText.text);
		// With no connection the tournament status becomes 5 and its timer text reads N/A.
		Assert.Equal(5, game.tournStatus);
		// Ends the tutorial by hand so it does not block the tournament button.
		DataManager.Instance.onTutNum = 99;
		Game.Run("click UIManager.clickedTournButton");
		Assert.True(ui.tournNaNotConnectedPanel.activeSelf);
		game.statHighestWave = 80;
		Game.Run("click UIManager.clickedOpenChallengeMapPanel");
		Assert.False(ui.challengeMapPlayButton.enabled);
		Assert.Equal("Not Connected to Server", ui.challengeMapPlayButtonText.text);
	}
}
