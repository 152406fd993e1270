/*
 * Drives the game through Boot commands (tap, swipe, wait, enter, screen) and checks the campaign
 * map, level progression and daily challenge against MenuCosmorama, LevelsManager and
 * UserInfoManager. Each test starts from a new data folder through Boot.StartToMenu. Some tests
 * seed progress with UserInfoManager.UpdateLevel, then reload the menu or restart on the same
 * folder so the map reads that state. Play fails on any command whose target is missing, and Race
 * carries a selected level through the hangar, the race and back to the map. The long J51 test
 * depends on its order: every Race call checks the level the previous win left selected.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J50-J52: the campaign map, level results and the daily challenge, played from the start.</summary>
public class CampaignTests
{
	/// <summary>
	/// Race and the tests use the scene name to tell the map ("Menu"), the hangar and the race
	/// ("RacingGame") apart.
	/// </summary>
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

	[Fact]
	public void J50_TheMapMovesBetweenWorldsAndPlaysAnUnlockedLevelButNotALockedOne()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		CameraCosmorama cam = Camera.main.GetComponent<CameraCosmorama>();
		// Before TapToStart the map state is -1; it reads 1 after Worlds and 2 once a level has
		// been tapped and MapNext pressed.
		Assert.Equal(-1, MenuCosmorama.Instance.GetState());

		Boot.Command("tap TapToStart/Quad");
		// The swipe moves to world 1, and MapPrev brings the map back to world 0, so the camera
		// target checked next is Cosmorama/0.
		Boot.Command("swipe 0.9 0.1");
		Assert.Equal(1, MenuCosmorama.Instance.actualWorld);
		Boot.Command("tap MapPrev/Quad");
		Boot.Command("tap Worlds/Quad");
		Assert.Equal(1, MenuCosmorama.Instance.GetState());
		Assert.Equal(GameObject.Find("Cosmorama/0").transform.position, cam.target);

		// A new player's level 2 is locked, so the tap finds nothing, while level 1 can be tapped.
		Assert.StartsWith("nothing to tap", Boot.Command("tap 0/Levels/2/LevelButton(Clone)/Quad"));
		Boot.Command("tap 0/Levels/1/LevelButton(Clone)/Quad");
		Boot.Command("tap MapNext/Quad");
		Assert.Equal(2, MenuCosmorama.Instance.GetState());
		Assert.Equal(GameObject.Find("0/Levels/1").transform.position, cam.target);

		// The reply starts with the new scene's name in brackets, so this shows that the play
		// window leads to the hangar with 0_1 selected.
		Assert.StartsWith("[Menu Naves]", Boot.Command("tap PlayWindow/Play/Quad"));
		Assert.Equal("0_1", LevelsManager.Instance.getLevelSelected().getUniqueName());
	}

	[Fact]
	public void J50_TheFourthLevelFirstOffersTheShipsPopUpWhoseButtonPlaysIt()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		// Marks the first three levels as played so 0_4 opens; reloading the Menu scene and Settle
		// let the map rebuild from this state.
		foreach (string level in new[] { "0_1", "0_2", "0_3" })
			UserInfoManager.Instance.UpdateLevel(level, 0, 40f);
		SceneManager.Instance.changeScene("Menu");
		Boot.Settle();
		Boot.Command("tap TapToStart/Quad");
		Boot.Command("tap Worlds/Quad");
		Boot.Command("tap 0/Levels/4/LevelButton(Clone)/Quad");
		// The second tap on level 4 keeps the player on the Menu and sets bTutorial2 instead of
		// going to the hangar; the ships pop-up's SkipLevel button is what leads there.
		Assert.StartsWith("[Menu]", Boot.Command("tap 0/Levels/4/LevelButton(Clone)/Quad"));
		Assert.True(UserInfoManager.Instance.GetPlayerInfo().bTutorial2);

		Assert.StartsWith("[Menu Naves]", Boot.Command("tap PopUpNaves/SkipLevel/Quad"));
		Assert.Equal("0_4", LevelsManager.Instance.getLevelSelected().getUniqueName());
	}

	/// <summary>
	/// Each failing assertion names the command whose reply started with "nothing", which is the
	/// reply a tap gives when it finds no target.
	/// </summary>
	static void Play(params string[] lines)
	{
		foreach (string line in lines)
			Assert.False(Boot.Command(line).StartsWith("nothing"), line);
	}

	/// <summary>The race of the level selected on the map (its hangar, when not there yet): Go, the countdown,
	/// the lines given, then Exit until the race is left.</summary>
	static void Race(string level, params string[] lines)
	{
		if (Scene() == "Menu")
			Play("tap PlayWindow/Play/Quad");
		// Checks which level the map selected before racing, so a wrong advance after a win fails
		// here and not in a later assertion.
		Assert.Equal(level, LevelsManager.Instance.getLevelSelected().getUniqueName());
		// The four-second wait lets the countdown end before the trigger lines are sent.
		Play("tap Go/Quad", "wait 4");
		Play(lines);
		// Taps Exit until the scene leaves RacingGame, waiting a second whenever the button is not
		// there yet; at most 30 tries, so a race that never ends stops the loop instead of
		// hanging.
		for (int i = 0; i < 30 && Scene() == "RacingGame"; i++)
			if (Boot.Command("tap HUD/FinishMenu/Exit/Quad").StartsWith("nothing"))
				Boot.Command("wait 1");
	}

	/// <summary>
	/// Won crosses the triggers in the order 1, 6, 7, 1; Laps repeats 6, 7, 1 three times after the
	/// first 1, ten entries in all.
	/// </summary>
	static readonly string[] Won = { "enter TriggerTrack_1", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1" };
	static readonly string[] Laps = { "enter TriggerTrack_1", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1",
		"enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1" };

	[Fact]
	public void J51_J14_WinningEachLevelInOrderOpensTheNextUpToTheLastWithItsMedalsAndUnlocks()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Play("tap TapToStart/Quad", "tap Worlds/Quad", "tap 0/Levels/1/LevelButton(Clone)/Quad");
		// Only this first race of 0_1 shows the in-race tutorial, whose Ok is tapped after six
		// seconds and before the triggers.
		Race("0_1", "wait 6", "tap HUD/GameTutorial/Ok/Quad", Won[0], Won[1], Won[2], Won[3]);
		Assert.Equal("Menu", Scene());
		LevelsInfoClass result = UserInfoManager.Instance.GetLevelUser("0_1");
		Assert.Equal(0, result.pos);
		// The best time is kept so the slower run below can be shown not to replace it.
		float best = result.timeRecord;
		Assert.True(best > 0);
		// The first win also unlocks the editor.
		Assert.True(UserInfoManager.Instance.GetPlayerInfo().bUnlockEditor);
		Play("wait 5");
		Assert.True(GameObject.Find("0/Levels/1").GetComponent<LevelGUI>().challengeMedal.isSelected);
		Assert.Equal(1, MenuCosmorama.Instance.actualLevel);

		// A slower race keeps the best result.
		Play("tap 0/Levels/1/LevelButton(Clone)/Quad");
		// The 12-second wait makes this run slower than the first, so the stored timeRecord has to
		// stay equal to best.
		Race("0_1", "enter TriggerTrack_1", "wait 12", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1");
		Assert.Equal(best, UserInfoManager.Instance.GetLevelUser("0_1").timeRecord);
		Play("wait 2", "tap 0/Levels/2/LevelButton(Clone)/Quad");

		// The third win (0_1 twice, 0_2) offers the reward chest: without the video, 2 energy points.
		Race("0_2", Laps);
		// The second win of 0_2 follows the two wins of 0_1; it flags ship 1 as new. Energy is
		// read before the chest is refused so the two points can be counted.
		Assert.Equal("true", PlayerPrefs.GetString("NewNave1"));
		int energy = UserInfoManager.Instance.GetPlayerInfo().energy;
		Play("tap Cofre Recompensa/No/Quad");
		Assert.Equal("Menu", Scene());
		Assert.Equal(energy + 2, UserInfoManager.Instance.GetPlayerInfo().energy);

		// The play window is tapped here, so the next Race starts in the hangar and skips that
		// tap.
		Play("wait 5", "tap PlayWindow/Play/Quad");
		Assert.True(GameObject.Find("NavesWindow/1/New").activeSelf);
		Play("tap NavesWindow/1/Quad");
		// The ship is seen; its base skin, unlocked with it, keeps the badge until that is seen.
		Assert.True(GameObject.Find("NavesWindow/1/New").activeSelf);
		Assert.Equal("false", PlayerPrefs.GetString("NewNave1"));
		// Scene is "Menu Naves" at this point, so Race goes straight to Go with 0_3 still
		// selected.
		Race("0_3", Laps);

		// The remaining levels in the order the map opens them; after each win Race expects the
		// map to have selected the next one.
		foreach (string level in new[] { "0_4", "1_1", "1_2", "2_1", "3_1" })
		{
			Play("wait 5");
			// The Survival Race 1_1 runs one pass of triggers and then waits 42 seconds instead of
			// taking three passes.
			Race(level, level == "1_1" ? new[] { Won[0], Won[1], Won[2], Won[3], "wait 42" } : Laps);
			Assert.Equal(0, UserInfoManager.Instance.GetLevelUser(level).pos);
			// The sixth win (the Survival Race 1_1 counts none) offers the chest again: a video opens it.
			if (level == "1_2")
			{
				Play("tap Cofre Recompensa/Yes/Quad");
				// The prize line shows four digits followed by RGB BASIC; OK then closes the
				// chest.
				Assert.Matches("Cofres/CameraRenderCofre/Prize: [0-9]{4} RGB BASIC", Boot.Command("screen"));
				Play("tap Cofres/Panel/OK/Quad");
			}
			Assert.Equal("Menu", Scene());
		}
		// The map's last level opens: Ghost Vs against the bundled ghost (30 s a lap), whose record a faster lap takes.
		Play("wait 5");
		Race("3_2", Laps);
		Assert.Equal("Menu", Scene());
		// The ghost record must fall between 0.01 and 29, below the bundled ghost's 30-second lap,
		// and the new ghost file is written under the data folder's XML directory.
		Assert.InRange(PlayerPrefs.GetFloat("GhostRecordDalremex"), 0.01f, 29f);
		Assert.True(File.Exists(Path.Combine(data, "XML", "ghost3_2K0Dalremex.xml")));
	}

	[Fact]
	public void J52_TheDailyChallengePlaysItsLevelAndItsPrizeAndMedalsAreKept()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		// Before any level has been played, the daily challenge button leaves the player on the
		// menu.
		Assert.StartsWith("[Menu]", Boot.Command("tap DailyChallenge/Quad"));
		foreach (string level in new[] { "0_1", "0_2", "0_3", "0_4" })
			UserInfoManager.Instance.UpdateLevel(level, 0, 40f);
		// CreateXML writes the seeded levels to the data folder, and the restart on that folder
		// reads them back, so the challenge then opens.
		UserInfoManager.Instance.CreateXML();
		Boot.StartToMenu(data);

		Assert.StartsWith("[DailyChallengeScene]", Boot.Command("tap DailyChallenge/Quad"));
		// The first tap on the H window's Play gets no check; the second one reaches the hangar.
		Boot.Command("tap H/Window/Play/Quad");
		Assert.StartsWith("[Menu Naves]", Boot.Command("tap H/Window/Play/Quad"));
		// The cast fails the test if the selected level is not a daily challenge; it is hard (H)
		// with eight tracks.
		LevelDailyChallenge daily = (LevelDailyChallenge)LevelsManager.Instance.getLevelSelected();
		Assert.True(LevelsManager.Instance.inDailyChallenge);
		Assert.Equal('H', daily.GetDifficulty());
		Assert.Equal(8, daily.getTracksData().Count);

		// These commands are sent without Play's check, so only the win message on the screen
		// decides the outcome.
		foreach (string line in new[] { "tap Go/Quad", "wait 4", "enter TriggerTrack_1", "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1", "enter TriggerTrack_6", "wait 12" })
			Boot.Command(line);
		Assert.Contains("MessageWin: CHALLENGE COMPLETED", Boot.Command("screen"));
		Assert.StartsWith("[DailyChallengeScene]", Boot.Command("tap FinishEventPopUp/Continue/Quad"));
		int kohins = UserInfoManager.Instance.GetPlayerInfo().kohins;
		// The medal count is set to 27 before the claim; after the restart it reads 30.
		UserInfoManager.Instance.GetPlayerInfo().numDailyMedals = 27;
		Boot.Command("tap Rewards/Claim/Quad");
		Assert.Equal(kohins + 1000, UserInfoManager.Instance.GetPlayerInfo().kohins);

		// Environment 3 is not available before the restart but is afterwards, once the saved
		// medal count of 30 has been read.
		Assert.False(UserInfoManager.Instance.GetEnvironmentAvaliable("3"));
		Boot.StartToMenu(data);
		Assert.Equal(30, UserInfoManager.Instance.GetPlayerInfo().numDailyMedals);
		Assert.True(UserInfoManager.Instance.GetEnvironmentAvaliable("3"));
	}
}
