/*
 * Each test loads the Map scene, either through Play.Start or through Play.Fresh, chosen saved
 * keys and Play.Load, then drives its buttons and panels with Play.Do. The checks cover texts,
 * sprite names, saved keys and the log text the commands return. Now gives Unix time in whole
 * seconds, so TimeLife can be set whole days back to move today's play day.
 */
using System;
using UnityEngine;
using Xunit;

public class MapTests
{
	static int Now()
	{
		// Seconds since the Unix epoch, cut to int; subtracting 3 * 86400 puts TimeLife three days
		// earlier.
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	[Fact]
	public void FirstLaunchShowsWalletQuestsAndDayOne()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		// A first launch starts with 500 coins and no gems, and opens the daily reward on day 1.
		Assert.Equal("500", map.coinText.text);
		Assert.Equal("0", map.gemsText.text);
		Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(new[] { "quest2", "quest3", "quest4", "quest5" }, new[] { map.btnStreet.sprite.name, map.btnHospital.sprite.name, map.btnCemetery.sprite.name, map.btnPolice.sprite.name });
		Assert.True(map.RewarDaily.activeSelf);
		Assert.True(map.RewardLight[0].activeSelf);
		Assert.True(map.getRewardButton.activeSelf);
		Assert.Equal("1", map.day.text);
	}

	[Fact]
	public void DailyRewardPaysOnceADay()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		// The first claim pays 200, 500 to 700.
		Play.Do("Map.GetReward");
		Assert.Equal("700", map.coinText.text);
		Assert.False(map.RewarDaily.activeSelf);
		// A second claim the same day pays nothing, and the reopened panel hides its claim button.
		Play.Do("Map.GetReward", "Map.ShowRewardDaily true");
		Assert.Equal("700", map.coinText.text);
		Assert.True(map.RewarDaily.activeSelf);
		Assert.False(map.getRewardButton.activeSelf);
		Play.Do("Map.HideRewardDaily");
		Assert.False(map.RewarDaily.activeSelf);
	}

	// TimeLife three days back makes today day 4 of play.
	[Theory]
	[InlineData(3, 2, 3, 600)]
	[InlineData(2, 3, 1, 200)]
	[InlineData(3, 5, 1, 200)]
	public void DailyRewardStreak(int claimedOn, int streak, int day, int paid)
	{
		Play.Fresh();
		PlayerPrefs.SetInt("StartGame", 1);
		PlayerPrefs.SetInt("TimeLife", Now() - 3 * 86400);
		PlayerPrefs.SetInt("ReceivedRewardDay", claimedOn);
		PlayerPrefs.SetInt("CurrentRewardDay", streak);
		Play.Load("Map");
		Map map = Play.Find<Map>();
		// Claimed on day 3 with streak 2, the streak goes on to day 3 and pays 600; claimed on day
		// 2, a day is missed and it restarts at day 1 for 200; a streak of 5 claimed yesterday
		// also restarts at day 1 for 200.
		Assert.Equal(day.ToString(), map.day.text);
		Assert.Equal(paid > 0, map.RewarDaily.activeSelf);
		Play.Do("Map.GetReward");
		Assert.Equal(500 + paid, PlayerPrefs.GetInt("Coin"));
		// A claim saves the new streak day and records 4 as the day claimed.
		Assert.Equal(day, PlayerPrefs.GetInt("CurrentRewardDay"));
		Assert.Equal(4, PlayerPrefs.GetInt("ReceivedRewardDay"));
	}

	// The saved file is all there is after a restart: the Map and a level started directly read it.
	[Fact]
	public void ReturningPlayerKeepsWalletStreakAreaAndItemSlot()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("StartGame", 1);
		PlayerPrefs.SetInt("NewData", 1);
		PlayerPrefs.SetInt("Coin", 2750);
		PlayerPrefs.SetInt("Gem", 42);
		PlayerPrefs.SetInt("TimeLife", Now() - 3 * 86400);
		PlayerPrefs.SetInt("ReceivedRewardDay", 3);
		PlayerPrefs.SetInt("CurrentRewardDay", 2);
		PlayerPrefs.SetInt("StreetLevel", 1);
		PlayerPrefs.SetInt("ItemEquip0", 2);
		PlayerPrefs.SetInt("ItemTotal1", 3);
		PlayerPrefs.SetString("LevelMode", "Street");
		PlayerPrefs.Save();
		// Host.Reset before each load leaves only the saved keys to carry over.
		Host.Reset();
		Play.Load("Map");
		Map map = Play.Find<Map>();
		Assert.Equal("2750", map.coinText.text);
		Assert.Equal("42", map.gemsText.text);
		// Claimed yesterday with streak 2, today shows day 3; StreetLevel 1 shows quest0.
		Assert.Equal("3", map.day.text);
		Assert.Equal("quest0", map.btnStreet.sprite.name);

		Host.Reset();
		Play.Load("MapStreet1");
		Assert.Equal("42", Play.Text("gemsTotal"));
		// Loaded directly, the level reads the gems, and slot 0's value 2 as item 1 with its total
		// of 3.
		Assert.Equal("3", Play.Text("itemTotal0"));
		Assert.Equal(2, PlayerPrefs.GetInt("ItemEquip0"));
	}

	[Fact]
	public void BadgesCountRewardsSpinsAndVideo()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("ZombiesKilled", 120);
		PlayerPrefs.SetInt("GetReward1", 1);
		Play.Load("Map");
		Map map = Play.Find<Map>();
		// From these keys the reward badge reads 2 and the spin badge 3.
		Assert.Equal("2", map.rewardNumber.text);
		Assert.Equal("3", map.spinNumber.text);
		Assert.False(map.freeCoinNumberObj.activeSelf);
		// The free-coin badges show only once the video is ready and a little over a second has
		// passed.
		Play.Do("Supersonic.SetRewardedVideoAvailable true", "wait 1.1");
		Assert.True(map.freeCoinNumberObj.activeSelf);
		Assert.True(map.freeWatchNumberObj.activeSelf);
		Assert.Equal("1", map.freeCoinNumber.text);
	}

	[Fact]
	public void VideoPaysThreeGemsOnlyWhenReady()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		// Without a ready video the call logs no video and pays nothing; once ready it pays 3
		// gems.
		Assert.DoesNotContain("[video]", Play.Do("Map.WatchVideoReward"));
		Assert.Equal("0", map.gemsText.text);
		string printed = Play.Do("Supersonic.SetRewardedVideoAvailable true", "Map.WatchVideoReward");
		Assert.Contains("[video] rewarded video shown", printed);
		Assert.Equal("3", map.gemsText.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Gem"));
	}

	[Fact]
	public void GoToAreaShowsLoadingThenLoadsTheLevel()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		// Choosing an area hides the banner, logs the area name and opens the loading panel with
		// its tip.
		string printed = Play.Do("Map.GoMapHospital", "wait 1");
		Assert.Contains("[ads] banner hidden", printed);
		Assert.Contains("[analytics] Hospital", printed);
		Assert.True(map.LoadingPanel.activeSelf);
		Assert.Equal(TipsUtils.Tip03, map.levelTips.text);
		// After one second the bar is 0.2 to 0.3 full; by 4.5 seconds the level is loaded and
		// LevelMode saved.
		Assert.InRange(map.loadingProgressBar.fillAmount, 0.2f, 0.3f);
		Play.Do("wait 3.5");
		Assert.Equal("MapHospital2", Application.loadedLevelName);
		Assert.Equal("Hospital", PlayerPrefs.GetString("LevelMode"));
		Assert.NotNull(Play.Find<PoliceMan>());
	}

	[Theory]
	[InlineData("GoMapStreet", "StreetLevel", 0, "quest2", "MapStreet2")]
	[InlineData("GoMapStreet", "StreetLevel", 1, "quest0", "MapStreet1")]
	[InlineData("GoMapStreet", "StreetLevel", 2, "quest1", "MapStreet1")]
	[InlineData("GoMapStreet", "StreetLevel", 3, "quest6", "MapStreetBoss")]
	[InlineData("GoMapCemetery", "CemeteryLevel", 4, "quest4", "MapCemetery2")]
	[InlineData("GoMapPolice", "PoliceLevel", 7, "quest6", "MapPoliceBoss")]
	[InlineData("GoMapHospital", "HospitalLevel", 5, "quest0", "MapHospital1")]
	public void LevelCycleSetsQuestIconAndScene(string go, string key, int level, string icon, string scene)
	{
		Play.Fresh();
		PlayerPrefs.SetInt(key, level);
		Play.Load("Map");
		Map map = Play.Find<Map>();
		// Picks the area's button by key, with Hospital as the fallback.
		UnityEngine.UI.Image button = key == "StreetLevel" ? map.btnStreet : key == "CemeteryLevel" ? map.btnCemetery : key == "PoliceLevel" ? map.btnPolice : map.btnHospital;
		Assert.Equal(icon, button.sprite.name);
		// After 4.5 seconds the scene for that level is loaded; for example StreetLevel 3 gives
		// the boss map and quest6.
		Play.Do("Map." + go, "wait 4.5");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void PanelsOpenAndBackClosesTopmostThenGoesHome()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		string printed = Play.Do("Map.ShowShop", "Map.ShowInvite", "Map.ShowReward", "Map.ShowFreeCoin", "Map.ShowSpin");
		Assert.All(new[] { map.ShopObj, map.InviteObj, map.RewardObj, map.FreeCoinObj, map.SpinObj }, o => Assert.True(o.activeSelf));
		Assert.Contains("[analytics] Shop", printed);
		Assert.Contains("[analytics] Invite", printed);
		Assert.Contains("[analytics] Reward", printed);
		Assert.Contains("[ads] banner hidden", printed);
		// Back closes Invite, then Reward, then FreeCoin, not in the order they were opened; with
		// those closed it hides the banner and loads Home.
		Play.Do("Map.Back");
		Assert.False(map.InviteObj.activeSelf);
		Assert.True(map.RewardObj.activeSelf);
		Play.Do("Map.Back");
		Assert.False(map.RewardObj.activeSelf);
		Assert.True(map.FreeCoinObj.activeSelf);
		Play.Do("Map.Back");
		Assert.False(map.FreeCoinObj.activeSelf);
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Contains("[ads] banner hidden", Play.Do("Map.Back"));
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void ShareLogsInPostsAndPaysOnce()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		string printed = Play.Do("Map.ShareFacebook");
		Assert.Contains("[facebook] logged in", printed);
		Assert.Contains("[facebook] feed posted", printed);
		// Sharing logs in, posts and pays 25 coins, 500 to 525; a cancelled post pays nothing.
		Assert.Equal("525", map.coinText.text);
		Assert.Contains("[facebook] feed cancelled", Play.Do("FB.Cancel", "Map.ShareFacebook"));
		Assert.Equal("525", map.coinText.text);
		Assert.Equal(525, PlayerPrefs.GetInt("Coin"));
	}

	[Fact]
	public void InviteRecordsEachFriendAndShowsProgress()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		string printed = Play.Do("Map.ShowInvite", "FB.PickFriends a,b", "Map.CallAppRequestAsFriendSelector");
		Assert.Contains("[facebook] logged in", printed);
		Assert.Contains("sent to a,b", printed);
		Assert.Equal("a", PlayerPrefs.GetString("InvitedId0"));
		Assert.Equal("b", PlayerPrefs.GetString("InvitedId1"));
		// Two friends show as 20, 10, 4 and 2 percent, that is goals of 10, 20, 50 and 100
		// friends.
		Assert.Equal(new[] { "20 %", "10 %", "4 %", "2 %" }, Array.ConvertAll(map.percentFriendTotal, t => t.text));
	}

	[Fact]
	public void FriendMilestonePaysOnceAndIgnoresDuplicatesAndCancels()
	{
		Play.Start("Map");
		Map map = Play.Find<Map>();
		for (int i = 0; i < 9; i++)
			Play.Do("FB.PickFriends f" + i, "Map.CallAppRequestAsFriendSelector");
		Assert.Equal("0", map.gemsText.text);
		// f8 is a repeat, so this adds two for eleven: 110 percent, and crossing the goal pays 10
		// gems.
		Play.Do("FB.PickFriends f8,f9,f10", "Map.CallAppRequestAsFriendSelector");
		Assert.Equal("10", map.gemsText.text);
		Assert.Equal("110 %", map.percentFriendTotal[0].text);
		// A repeated friend and a cancelled pick add nothing: no twelfth id is saved and the gems
		// stay at 10.
		Play.Do("FB.PickFriends f3", "Map.CallAppRequestAsFriendSelector", "FB.PickFriends other", "FB.Cancel", "Map.CallAppRequestAsFriendSelector", "Map.ShowInvite");
		Assert.Equal("", PlayerPrefs.GetString("InvitedId11"));
		Assert.Equal("110 %", map.percentFriendTotal[0].text);
		Assert.Equal(10, PlayerPrefs.GetInt("Gem"));
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Play.Start("Map");
		// Rating logs a store URL being opened.
		Assert.Contains("[url] market://details?id=", Play.Do("Map.Rate"));
	}
}
