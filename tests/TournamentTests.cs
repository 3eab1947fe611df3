using System;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class TournamentTests : GameTest
{
	static TournamentPanel panel { get { return (TournamentPanel)Program.Find("TournamentPanel", 0); } }

	[Fact]
	public void JoinedPlayerIsRankedInTheBracketAndClaimsThePlaceReward()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		PlayFabSettings.TitleDataFile = Path.Combine(Application.persistentDataPath, "titledata.json");
		File.WriteAllText(PlayFabSettings.TitleDataFile, "{ \"TournamentDate\": \"" + DateTime.UtcNow.ToString("yyyy-MM-dd") + "\", \"TournamentType\": \"2\" }");
		string rival = null;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "rival " + Guid.NewGuid(), CreateAccount = true }, r => rival = r.PlayFabId, e => { });
		PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "Tourn B9", Value = 1000 } } }, r => { }, e => { });
		LoginManager.Instance.loginToPlayFab();
		Game.Run("wait 31");
		game.tournStatus = 1;
		Game.Run("click UIManager.clickedTournButton", "click TournamentPanel.clickedJoinButton", "click TournamentPanel.clickedJoinConfirmButton");
		Assert.Equal(9, game.tournBracket);
		Assert.False(ui.tournPanel.activeSelf);
		// Joined on a tournament day it runs until midnight; any other day it can be claimed at once.
		bool tournamentDay = DateTime.UtcNow.DayOfWeek == DayOfWeek.Sunday || DateTime.UtcNow.DayOfWeek == DayOfWeek.Wednesday;
		Assert.Equal(tournamentDay, game.tournActive);
		Assert.Equal(tournamentDay ? 2 : 3, game.tournStatus);
		Game.Run("wait 31", "click UIManager.clickedTournButton", "wait 0.1");
		Assert.Equal(rival, panel.listCells[0].nameText.text);
		Assert.Equal("1,000", panel.listCells[0].scoreText.text);
		Assert.Equal(LoginManager.Instance.playFabID, panel.listCells[1].nameText.text);
		Assert.Equal("2", panel.listCells[1].placeText.text);
		Game.Run("click TournamentPanel.clickedClaimButton");
		Assert.True(panel.claimPanel.activeSelf);
		Assert.Equal(2, panel.tournRewardsPanel.placeNum);
		Assert.Equal(9, panel.tournRewardsPanel.bracketNum);
		Assert.False(game.tournActive);
	}
}
