using System;
using UnityEngine;
using Xunit;

/// <summary>J50-J52: the campaign map, level results and the daily challenge, played from the start.</summary>
public class CampaignTests
{
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

	[Fact]
	public void J50_TheMapMovesBetweenWorldsAndPlaysAnUnlockedLevelButNotALockedOne()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		CameraCosmorama cam = Camera.main.GetComponent<CameraCosmorama>();
		Assert.Equal(-1, MenuCosmorama.Instance.GetState());

		Boot.Command("tap TapToStart/Quad");
		Boot.Command("swipe 0.9 0.1");
		Assert.Equal(1, MenuCosmorama.Instance.actualWorld);
		Boot.Command("tap MapPrev/Quad");
		Boot.Command("tap Worlds/Quad");
		Assert.Equal(1, MenuCosmorama.Instance.GetState());
		Assert.Equal(GameObject.Find("Cosmorama/0").transform.position, cam.target);

		Assert.StartsWith("nothing to tap", Boot.Command("tap 0/Levels/2/LevelButton(Clone)/Quad"));
		Boot.Command("tap 0/Levels/1/LevelButton(Clone)/Quad");
		Boot.Command("tap MapNext/Quad");
		Assert.Equal(2, MenuCosmorama.Instance.GetState());
		Assert.Equal(GameObject.Find("0/Levels/1").transform.position, cam.target);

		Assert.StartsWith("[Menu Naves]", Boot.Command("tap PlayWindow/Play/Quad"));
		Assert.Equal("0_1", LevelsManager.Instance.getLevelSelected().getUniqueName());
	}

	[Fact]
	public void J50_TheFourthLevelFirstOffersTheShipsPopUpWhoseButtonPlaysIt()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		foreach (string level in new[] { "0_1", "0_2", "0_3" })
			UserInfoManager.Instance.UpdateLevel(level, 0, 40f);
		SceneManager.Instance.changeScene("Menu");
		Boot.Settle();
		Boot.Command("tap TapToStart/Quad");
		Boot.Command("tap Worlds/Quad");
		Boot.Command("tap 0/Levels/4/LevelButton(Clone)/Quad");
		Assert.StartsWith("[Menu]", Boot.Command("tap 0/Levels/4/LevelButton(Clone)/Quad"));
		Assert.True(UserInfoManager.Instance.GetPlayerInfo().bTutorial2);

		Assert.StartsWith("[Menu Naves]", Boot.Command("tap PopUpNaves/SkipLevel/Quad"));
		Assert.Equal("0_4", LevelsManager.Instance.getLevelSelected().getUniqueName());
	}

	/// <summary>From the map's title to the race of level 0_n, its countdown over, then the lines given.</summary>
	static void Race(int level, params string[] lines)
	{
		foreach (string line in new[] { "tap TapToStart/Quad", "tap Worlds/Quad", "tap 0/Levels/" + level + "/LevelButton(Clone)/Quad", "tap PlayWindow/Play/Quad", "tap Go/Quad", "wait 4" })
			Boot.Command(line);
		Assert.Equal("RacingGame", Scene());
		foreach (string line in lines)
			Boot.Command(line);
		for (int i = 0; i < 30 && Scene() == "RacingGame"; i++)
			if (Boot.Command("tap HUD/FinishMenu/Exit/Quad").StartsWith("nothing"))
				Boot.Command("wait 1");
	}

	static readonly string[] Won = { "enter TriggerTrack_1", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1" };

	[Fact]
	public void J51_AWonLevelShowsItsMedalOnTheMapAndOpensTheNextOneAndASlowerRaceKeepsTheBest()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		UserInfoManager.Instance.GetPlayerInfo().bTutorial1 = true;
		Race(1, Won);
		Assert.Equal("Menu", Scene());
		LevelsInfoClass result = UserInfoManager.Instance.GetLevelUser("0_1");
		Assert.Equal(0, result.pos);
		float best = result.timeRecord;
		Assert.True(best > 0);

		Boot.Command("wait 5");
		Assert.True(GameObject.Find("0/Levels/1").GetComponent<LevelGUI>().challengeMedal.isSelected);
		Assert.Equal(1, MenuCosmorama.Instance.actualLevel);
		Assert.StartsWith("[Menu Naves]", Boot.Command("tap PlayWindow/Play/Quad"));
		Assert.Equal("0_2", LevelsManager.Instance.getLevelSelected().getUniqueName());

		SceneManager.Instance.changeScene("Menu");
		Boot.Settle();
		Race(1, "enter TriggerTrack_1", "wait 3", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1");
		Assert.Equal("Menu", Scene());
		Assert.Equal(0, UserInfoManager.Instance.GetLevelUser("0_1").pos);
		Assert.Equal(best, UserInfoManager.Instance.GetLevelUser("0_1").timeRecord);
		Boot.Command("wait 2");
		Assert.True(GameObject.Find("0/Levels/1").GetComponent<LevelGUI>().challengeMedal.isSelected);
	}

	[Fact]
	public void J52_TheDailyChallengePlaysItsLevelAndItsPrizeAndMedalsAreKept()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Assert.StartsWith("[Menu]", Boot.Command("tap DailyChallenge/Quad"));
		foreach (string level in new[] { "0_1", "0_2", "0_3", "0_4" })
			UserInfoManager.Instance.UpdateLevel(level, 0, 40f);
		UserInfoManager.Instance.CreateXML();
		Boot.StartToMenu(data);

		Assert.StartsWith("[DailyChallengeScene]", Boot.Command("tap DailyChallenge/Quad"));
		Boot.Command("tap H/Window/Play/Quad");
		Assert.StartsWith("[Menu Naves]", Boot.Command("tap H/Window/Play/Quad"));
		LevelDailyChallenge daily = (LevelDailyChallenge)LevelsManager.Instance.getLevelSelected();
		Assert.True(LevelsManager.Instance.inDailyChallenge);
		Assert.Equal('H', daily.GetDifficulty());
		Assert.Equal(8, daily.getTracksData().Count);

		foreach (string line in new[] { "tap Go/Quad", "wait 4", "enter TriggerTrack_1", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1", "enter TriggerTrack_6", "wait 12" })
			Boot.Command(line);
		Assert.Contains("MessageWin: CHALLENGE COMPLETED", Boot.Command("screen"));
		Assert.StartsWith("[DailyChallengeScene]", Boot.Command("tap FinishEventPopUp/Continue/Quad"));
		int kohins = UserInfoManager.Instance.GetPlayerInfo().kohins;
		UserInfoManager.Instance.GetPlayerInfo().numDailyMedals = 27;
		Boot.Command("tap Rewards/Claim/Quad");
		Assert.Equal(kohins + 1000, UserInfoManager.Instance.GetPlayerInfo().kohins);

		Assert.False(UserInfoManager.Instance.GetEnvironmentAvaliable("3"));
		Boot.StartToMenu(data);
		Assert.Equal(30, UserInfoManager.Instance.GetPlayerInfo().numDailyMedals);
		Assert.True(UserInfoManager.Instance.GetEnvironmentAvaliable("3"));
		Assert.True(UserInfoManager.Instance.GetDailyChallengeInfo().isCompleted('H'));
	}

	[Fact]
	public void J52_AWinPaysOncePerDifficultyAndDayAndTheDailyDatesAreKeptAcrossAStart()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		DailyChallengeInfo info = UserInfoManager.Instance.GetDailyChallengeInfo();
		info.dailyLevel = new LevelDailyChallenge(0, 1, 1, 'E');
		info.setWinLastMatch(true);
		Assert.True(info.winLastMatch);
		info.setWinLastMatch(true);
		Assert.False(info.winLastMatch);

		info.date = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
		Assert.False(info.isCompleted('E'));
		info.setWinLastMatch(true);
		Assert.True(info.winLastMatch);

		string date = DateTime.Now.AddMinutes(-30).ToString();
		UserInfoManager.Instance.UpdateDateDailyChallenge("", date);
		Boot.Settle();
		Boot.StartToMenu(data);
		Assert.Equal(date, UserInfoManager.Instance.GetPlayerInfo().dateLastDailyChallengeUpdate);
	}
}
