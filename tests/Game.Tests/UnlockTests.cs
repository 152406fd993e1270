using UnityEngine;
using Xunit;

/// <summary>J14: "MenuUnlock" after a campaign race: progress unlocks, their badges, the reward chest.</summary>
public class UnlockTests
{
	static string Tap(string path) { return Boot.Command("tap " + path); }

	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

	/// <summary>From the hangar of level "0_1" to the race, then what the race leaves when it is won:
	/// the results of the levels, the wins counted, and "MenuUnlock".</summary>
	static void RaceWon(int wins, params string[] levels)
	{
		HangarTests.ToHangar(0, 0);
		Tap("Go/Quad");
		RaceOver(wins, levels);
	}

	static void RaceOver(int wins, params string[] levels)
	{
		foreach (string level in levels)
			UserInfoManager.Instance.UpdateLevel(level, 1, 40f);
		UserInfoManager.Instance.GetPlayerInfo().numCosmoramaWins = wins;
		ProgressionManager.Instance.unlock(true);
		SceneManager.Instance.changeScene("MenuUnlock");
		Boot.Settle();
	}

	[Fact]
	public void J14_AWonLevelUnlocksTheEditorAndAShipWithItsBadgeThenTheMapIsBack()
	{
		RaceWon(1, "0_1", "0_2");
		Assert.Equal("Menu", Scene());
		Assert.True(UserInfoManager.Instance.GetPlayerInfo().bUnlockEditor);
		Assert.True(UserInfoManager.Instance.GetNaveInfo("01").avaliable);
		Assert.Equal("true", PlayerPrefs.GetString("NewNave1"));

		foreach (string button in new[] { "TapToStart/Quad", "Worlds/Quad", "LevelButton(Clone)/Quad", "PlayWindow/Play/Quad" })
			Tap(button);
		Assert.True(GameObject.Find("NavesWindow/1/New").activeSelf);
		Tap("NavesWindow/1/Quad");
		Assert.Null(GameObject.Find("NavesWindow/1/New"));
		Assert.Equal("false", PlayerPrefs.GetString("NewNave1"));
	}

	[Fact]
	public void J14_EveryThirdWinOffersTheRewardChestForAVideoOrEnergyWithout()
	{
		RaceWon(3, "0_1");
		Assert.Equal("MenuUnlock", Scene());
		Tap("Cofre Recompensa/Yes/Quad");
		Assert.Matches("Cofres/CameraRenderCofre/Prize: [0-9]{4} RGB BASIC", Boot.Command("screen"));
		Tap("Cofres/Panel/OK/Quad");
		Assert.Equal("Menu", Scene());

		RaceOver(6, "0_1");
		Tap("Cofre Recompensa/No/Quad");
		Assert.Equal("Menu", Scene());
		Assert.Equal(2, UserInfoManager.Instance.GetPlayerInfo().energy);
	}
}
