/*
 * Checks gold paid for time away, video ad rewards and the daily play bonus. Time-based tests
 * write stored UTC times as strings on GameManager before waiting, so the timed checks during play
 * pick them up.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
	[Fact]
	public void TimeAwayPaysOfflineGoldOnceCollected()
	{
		Game.Start();
		game.lastPlayTime = DateTime.UtcNow.AddHours(-6).ToString();
		Game.Run("wait 21");
		Assert.True(ui.offGoldNoIap.activeSelf);
		double gold = game.resGold;
		Game.Run("click UIManager.clickedOfflineCollectButton");
		// Six hours away with highest wave 0 pays 2400. That equals the four-hour cap shown in the
		// theory below.
		Assert.Equal(gold + 2400, game.resGold);
		Assert.False(ui.offGoldNoIap.activeSelf);
		// Waiting another 20 seconds does not reopen the offline panel, so the gold is paid only
		// once.
		Game.Run("wait 20");
		Assert.False(ui.offGoldNoIap.activeSelf);
	}

	[Theory]
	[InlineData(0, 6 * 3600, 2400)]
	[InlineData(149, 3600, 1200)]
	[InlineData(600, 3600, 6000)]
	[InlineData(2500, 3600, 60000)]
	public void OfflineGoldFollowsTheHighestWaveAndIsCappedAtFourHours(int highestWave, int seconds, int gold)
	{
		Game.Start();
		game.statHighestWave = highestWave;
		// Calls doOfflineGold directly with the seconds away and reads the amount it stores for
		// collection.
		ui.doOfflineGold(seconds);
		Assert.Equal(gold, ui.saveOfflineGoldAmt);
	}

	[Fact]
	public void WatchedVideoAdGivesItsRewardAndCountsTowardAMilestone()
	{
		Game.Start();
		Game.Run("click UIManager.clickedVideoAdButton");
		Assert.True(ui.videoAdPanel.activeSelf);
		// With no ad ready the watch button neither pauses the game nor offers the reward.
		UnityEngine.Advertisements.Advertisement.isInitialized = false;
		Game.Run("click UIManager.clickedWatchAdButton");
		UnityEngine.Advertisements.Advertisement.isInitialized = true;
		Assert.False(ui.gameIsPaused);
		Assert.False(ui.videoAdCollectButton.activeSelf);
		// Reward number 4 pays gems, so the whole gem total equals the reward amount.
		ui.videoAdRewardNum = 4;
		Game.Run("click UIManager.clickedWatchAdButton");
		Assert.Equal(1, game.adsWatched);
		Assert.True(ui.videoAdCollectButton.activeSelf);
		Game.Run("click UIManager.clickedCollectVideoAdButton");
		Assert.Equal(ui.videoAdRewardAmt, game.resGems);
		Assert.False(ui.videoAdPanel.activeSelf);
		// The 2x damage, 2x gold and 2x speed icons stack downward as each is collected.
		foreach (int reward in new[] { 0, 1, 5 })
		{
			Game.Run("click UIManager.clickedVideoAdButton");
			ui.videoAdRewardNum = reward;
			Game.Run("click UIManager.clickedWatchAdButton", "click UIManager.clickedCollectVideoAdButton");
		}
		// Collected in the order 0, 1 and 5, the icons sit 80 units apart starting from -120.
		Assert.Equal(new[] { -120f, -200f, -280f }, new[] { ui.videoAdDmgIcon, ui.videoAdGoldIcon, ui.videoAdSpeedIcon }.Select(i => i.GetComponent<RectTransform>().anchoredPosition.y));
		Assert.Equal(2f, game.settings2xSpeed);
	}

	[Fact]
	public void DailyPlayOpensNextDayAndPaysMoreForConsecutiveDays()
	{
		Game.Start();
		// Setting the next time to today's midnight makes daily play already open. With a 2-day
		// streak the reward is 500 gold and 20 gems, the streak becomes 3 and the next opening is
		// tomorrow's midnight.
		game.dailyPlayNextTime = DateTime.UtcNow.Date.ToString();
		game.dailyPlayConsecDays = 2;
		Game.Run("wait 21");
		Assert.True(ui.dailyPlayButton.activeSelf);
		Game.Run("click UIManager.clickedDailyPlayButton", "click UIManager.clickedDailyPlayCollect");
		Assert.Equal(500, game.resGold);
		Assert.Equal(20, game.resGems);
		Assert.Equal(3, game.dailyPlayConsecDays);
		Assert.False(ui.dailyPlayButton.activeSelf);
		Assert.Equal(DateTime.UtcNow.AddDays(1).Date.ToString(), game.dailyPlayNextTime);
	}
}
