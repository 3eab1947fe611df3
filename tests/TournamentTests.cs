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

	/// <summary>Joins today's tournament beside a rival and opens its rankings; true on a tournament day.</summary>
	static bool JoinBesideARival()
	{
		Game.Start();
		Game.Run(Game.firstHero);
		TournamentToday();
		string rival = null;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "rival", CreateAccount = true }, r => rival = r.PlayFabId, e => { });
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
		return tournamentDay;
	}

	/// <summary>Title data that holds today's tournament, counted in enemies killed.</summary>
	static void TournamentToday()
	{
		PlayFabSettings.TitleDataFile = Path.Combine(Application.persistentDataPath, "titledata.json");
		File.WriteAllText(PlayFabSettings.TitleDataFile, "{ \"TournamentDate\": \"" + DateTime.UtcNow.ToString("yyyy-MM-dd") + "\", \"TournamentType\": \"2\" }");
	}

	/// <summary>Opens the tournament panel once the joined tournament has ended. On a tournament day its midnight
	/// has not passed yet, so this first puts in place what checkTimes sets on the day after. sameFrame runs in the
	/// frame the panel opens, before its rows are drawn.</summary>
	static void OpenOnceItEnded(bool tournamentDay, Action sameFrame = null)
	{
		if (tournamentDay)
		{
			game.tournStatus = 3;
			game.tournActive = false;
		}
		ui.clickedTournButton();
		sameFrame?.Invoke();
		Game.Run("wait 0.1");
	}

	[Fact]
	public void JoinedPlayerIsRankedInTheBracketAndClaimsThePlaceRewardOnALaterStart()
	{
		bool tournamentDay = JoinBesideARival();
		if (tournamentDay)
		{
			Assert.StartsWith("button hidden", Program.Run("click TournamentPanel.clickedClaimButton"));
		}
		Assert.Equal("1,000", panel.listCells[0].scoreText.text);
		string player = LoginManager.Instance.playFabID;
		Assert.Equal(player, panel.listCells[1].nameText.text);
		Assert.Equal("2", panel.listCells[1].placeText.text);
		// The next start reads the same files, the server's kept players and statistics among them.
		Game.Run("quit");
		string next = Directory.CreateTempSubdirectory("td").FullName;
		foreach (string file in Directory.GetFiles(Application.persistentDataPath))
		{
			File.Copy(file, Path.Combine(next, Path.GetFileName(file)));
		}
		Game.Start(next);
		TournamentToday();
		Game.Run("wait 21");
		Assert.Equal(player, LoginManager.Instance.playFabID);
		Assert.Equal(tournamentDay ? 2 : 3, game.tournStatus);
		OpenOnceItEnded(tournamentDay, panel.clickedClaimButton);
		// Claimed in the frame the board loads, before the player's row is drawn, there is no place to pay yet.
		Assert.False(panel.claimPanel.activeSelf);
		Game.Run("click TournamentPanel.clickedClaimButton");
		Assert.True(panel.claimPanel.activeSelf);
		Assert.Equal("Bracket 9, place 2", panel.tournRewardsPanel.placeText.text);
		Assert.False(game.tournActive);
	}

	[Fact]
	public void CollectedCardsUnlockOrRaiseHeroesAndTheRewardIsClaimedOnce()
	{
		bool tournamentDay = JoinBesideARival();
		OpenOnceItEnded(tournamentDay);
		// Second place in bracket 9 pays 10 common, 4 uncommon and 1 rare card.
		Tower common = TowerManager.Instance.commonTowers[0];
		Tower rare = TowerManager.Instance.rareTowers[0];
		rare.isUnlocked = false;
		Game.Run("click TournamentPanel.clickedClaimButton", "click TournRewardsPanel.clickedCollect");
		Assert.Equal(new[] { 50, 6, 50, 60 }, new[] { common.currTierAmt, common.tierLevel, common.lastTierAmt, common.nextTierAmt });
		Assert.True(rare.isUnlocked);
		Assert.Equal(0, rare.currTierAmt);
		TowerLoadingNewPanel reveal = TowerManager.Instance.newUnlockedLoadingMenu.GetComponent<TowerLoadingNewPanel>();
		Assert.True(reveal.gameObject.activeSelf);
		Assert.Same(rare, reveal.thisTower);
		Assert.Equal(3, reveal.useListNum);
		Assert.False(reveal.alreadyUnlocked);
		Assert.False(panel.claimPanel.activeSelf);
		game.checkTimes();
		// On its own day a joined tournament counts as running again, claimed or not.
		Assert.Equal(tournamentDay ? 2 : 4, game.tournStatus);
	}
}
