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
	public void J52_TheDailyChallengePlaysItsLevelAndItsPrizeAndMedalsAreKept()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Assert.StartsWith("[Menu]", Boot.Command("tap DailyChallenge/Quad"));
		UserInfoManager.Instance.GetPlayerInfo().bUnlockDaily = true;
		Boot.Command("wait 0.1");

		Assert.StartsWith("[DailyChallengeScene]", Boot.Command("tap DailyChallenge/Quad"));
		Boot.Command("tap H/Window/Play/Quad");
		Assert.StartsWith("[Menu Naves]", Boot.Command("tap H/Window/Play/Quad"));
		LevelDailyChallenge daily = (LevelDailyChallenge)LevelsManager.Instance.getLevelSelected();
		Assert.True(LevelsManager.Instance.inDailyChallenge);
		Assert.Equal('H', daily.GetDifficulty());
		Assert.Equal(9, daily.getTracksData().Count);

		UserInfoManager.Instance.GetDailyChallengeInfo().setWinLastMatch(true);
		SceneManager.Instance.changeScene("DailyChallengeScene");
		Boot.Settle();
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
