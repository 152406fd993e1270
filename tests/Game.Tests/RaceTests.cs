/*
 * Plays full races through Boot.Command. Player builds a profile with chosen levels played and the
 * first tutorial done. ToRace and ToSlotRace walk the menus into a race, Lap and Laps supply a
 * lap's trigger entries, and Exit leaves the finish menu. Assertions read game state from
 * GameRulesManager, RacerManager and UserInfoManager and from the text of the screen dump. Each
 * test makes its own data folder, and Dispose resets the platform that the Android ghost test
 * changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>J40-J46: races played from the start: levels, a slot, laps, every mode's end, ghosts, pause.</summary>
public class RaceTests : IDisposable
{
	public RaceTests() { EngineLoop.ThrowExceptions = true; }
	public void Dispose() { EngineLoop.ThrowExceptions = false; Application.platform = RuntimePlatform.LinuxPlayer; }

	/// <summary>
	/// Returns only the last command's reply. A reply starting with "nothing" or "no trigger" fails
	/// the test, with the command and the reply in the message, so a tap or an enter that hit
	/// nothing cannot pass silently.
	/// </summary>
	static string Play(params string[] lines)
	{
		string said = "";
		foreach (string line in lines)
		{
			said = Boot.Command(line);
			Assert.False(said.StartsWith("nothing") || said.StartsWith("no trigger"), line + ": " + said);
		}
		return said;
	}

	static string Screen() { return Boot.Command("screen"); }
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	/// <summary>
	/// Read on each call, because the rules object changes with each race and with the test's own
	/// assignment.
	/// </summary>
	static GameRules Rules() { return GameRulesManager.Instance.rules; }

	/// <summary>A player who has played the levels before this one and the first race's tutorial (the test's own
	/// profile), at the start's "Menu".</summary>
	static string Player(int level)
	{
		// Level n's predecessors are 0_1 to 0_(n-1): Player(3) marks 0_1 and 0_2 as played, and
		// Player(1) gives an empty range, so no level is played.
		return Player(Enumerable.Range(1, level - 1).Select(n => "0_" + n).ToArray());
	}

	static string Player(string[] levelsPlayed)
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		// Set on the loaded profile, so the first race's tutorial does not stop these races.
		UserInfoManager.Instance.GetPlayerInfo().bTutorial1 = true;
		// Each level is recorded with UpdateLevel's arguments 0 and 20f, which is where J41's 20 s
		// record comes from.
		foreach (string level in levelsPlayed)
			UserInfoManager.Instance.UpdateLevel(level, 0, 20f);
		// CreateXML writes the profile, and the second StartToMenu reloads it, so the test starts
		// from what was saved rather than from memory.
		UserInfoManager.Instance.CreateXML();
		Boot.StartToMenu(data);
		return data;
	}

	/// <summary>From "Menu" to the race of level 0_n (or world_n): map, level, hangar, Go, and the countdown over.</summary>
	static void ToRace(int level, bool countdown = true)
	{
		// A bare number means world 0: ToRace(2) plays 0_2.
		ToRace("0_" + level, countdown);
	}

	static void ToRace(string level, bool countdown = true)
	{
		// The level name becomes the map path, so "1_1" taps 1/Levels/1's level button.
		Play("tap TapToStart/Quad", "tap Worlds/Quad", "tap " + level.Replace("_", "/Levels/") + "/LevelButton(Clone)/Quad");
		// A level still selected on the map plays at the second tap of its marker.
		if (Scene() == "Menu")
			Play("tap PlayWindow/Play/Quad");
		Play("tap Go/Quad");
		Assert.Equal("RacingGame", Scene());
		// Without the wait the race is left before its start; four seconds cover the countdown.
		if (countdown)
			Play("wait 4");
	}

	/// <summary>Exit on the finish menu: the first tap ends the rewards' count if it still runs.</summary>
	static void Exit()
	{
		Play("tap HUD/FinishMenu/Exit/Quad");
		// Still being in RacingGame means the first tap only ended the count, so a second tap
		// exits.
		if (Scene() == "RacingGame")
			Play("tap HUD/FinishMenu/Exit/Quad");
	}

	/// <summary>One lap of the level circuits: the start line, the auto checkpoints, the start line again.</summary>
	static readonly string[] Lap = { "enter TriggerTrack_6", "enter TriggerTrack_7", "enter TriggerTrack_1" };
	/// <summary>
	/// A leading start-line entry opens the first lap, followed by n copies of Lap: Laps(2) is
	/// TriggerTrack_1, 6, 7, 1, 6, 7, 1.
	/// </summary>
	static string[] Laps(int n) { return new[] { "enter TriggerTrack_1" }.Concat(Enumerable.Repeat(Lap, n).SelectMany(l => l)).ToArray(); }

	[Fact]
	public void J40_J42_ALevelRaceStartsAfterTheCountdownAndItsRewardsAreSaved()
	{
		string data = Player(1);
		// Entering without the countdown lets the test see the race not yet started and its
		// checkpoint count.
		ToRace(1, false);
		Assert.False(Rules().isGameStart());
		Assert.Contains("HUD/Left/Checkpoints/Quad/Checkpoints: 3", Screen());
		Play("wait 4");
		Assert.True(Rules().isGameStart());

		Play(Laps(1));
		Assert.True(Rules().isGameEnded() && Rules().isWinner());
		// Twelve seconds let the finish menu finish its reward count before the screen is read.
		Play("wait 12");
		string screen = Screen();
		Assert.Contains("HUD/FinishMenu/Rewards/BonusFrame1/CoinIcon/Quad/Coins: 200", screen);
		Assert.Contains("HUD/FinishMenu/FinishMenuQuad/BestLap: en 238", screen);
		int kohins = UserInfoManager.Instance.GetPlayerInfo().kohins;
		Assert.True(kohins > 300);

		Exit();
		Assert.Equal("Menu", Scene());
		// Restarting from the same folder proves that the kohins and 0_1's position 0 were saved.
		Boot.StartToMenu(data);
		Assert.Equal(kohins, UserInfoManager.Instance.GetPlayerInfo().kohins);
		Assert.Equal(0, UserInfoManager.Instance.GetLevelUser("0_1").pos);
	}

	[Fact]
	public void J41_LapsCheckpointsWrongWaySkipsAndRecords()
	{
		Player(2);
		ToRace(2);
		// After the start line, trigger 3 comes before 2; the game shows its message, and only two
		// triggers count.
		Play("enter TriggerTrack_1", "enter TriggerTrack_3", "enter TriggerTrack_2");
		Assert.Contains("HUD/Message/Quad/Text: en 180", Screen());
		Racer racer = RacerManager.Instance.getRacer(0);
		Assert.Equal(2, racer.getNumTriggers());

		// After three seconds, trigger 8 is entered out of sequence and shows another message, and
		// the start line then completes lap one.
		Play("wait 3", "enter TriggerTrack_8");
		Assert.Contains("HUD/Message/Quad/Text: en 380", Screen());
		Play("enter TriggerTrack_1");
		Assert.Equal(1, racer.getLap());

		// Two Lap sequences take the count to lap 2 and then end on a record lap whose seconds
		// read 03.
		Play("wait 3");
		Play(Lap);
		Assert.Equal(2, racer.getLap());
		Assert.Contains("HUD/Left/Laps/LapsQuad/Lap: 2", Screen());
		Play(Lap);
		Assert.Contains("HUD/Message/Quad/Text: en 60", Screen());
		Assert.True(racer.newRecord);
		Assert.Contains("HUD/Right/LapTime/LapTimeQuad/Record/Sec: 03:", Screen());
	}

	[Fact]
	public void J42_ASingleRaceEndsWithThePlayersPlaceAndItsMedal()
	{
		string data = Player(2);
		ToRace(2);
		Assert.Contains("Nave05(Clone)/PositionsGUI(Clone)/Position: 4", Screen());
		// Rank 0 is first place, which the HUD shows as Position 1.
		Play(Laps(3));
		Assert.Equal(0, RacerManager.Instance.getRacer(0).getRank());
		Play("wait 12");
		Assert.Contains("HUD/Position: 1", Screen());
		Assert.True(GameObject.Find("HUD/FinishMenu/Gold").activeSelf);
		Assert.Contains("HUD/FinishMenu/Rewards/BonusFrame2/CoinIcon/Quad/Coins: 100", Screen());
		Exit();
		Assert.Equal(0, UserInfoManager.Instance.GetLevelUser("0_2").pos);
		// The win also leaves iaDiffFactor at 2 in PlayerPrefs.
		Assert.Equal(2, PlayerPrefs.GetInt("iaDiffFactor"));
	}

	[Fact]
	public void J42_ASurvivalRaceDropsTheLastRacerEveryFifteenSecondsUntilThePlayerIsLeft()
	{
		Player(5);
		// Player(5) has played 0_1 to 0_4, and MapNext pages the map to world 1 before level 1_1
		// is picked.
		Play("tap TapToStart/Quad", "tap MapNext/Quad", "tap Worlds/Quad", "tap 1/Levels/1/LevelButton(Clone)/Quad", "tap PlayWindow/Play/Quad", "tap Go/Quad", "wait 4");
		Play(Laps(1));
		// Each sixteen-second wait covers one fifteen-second drop: one racer is out after the
		// first, and after the second the race has ended with the player still in.
		Play("wait 16");
		Assert.Equal(1, RacerManager.Instance.racers.Values.Count(r => r.isEliminated()));
		Play("wait 16");
		Assert.True(Rules().isGameEnded() && !RacerManager.Instance.getRacer(0).isEliminated());
		Play("wait 10");
		Assert.Contains("HUD/FinishMenu/Rewards/BonusFrame2/CoinIcon/Quad/Coins: 100", Screen());
		Assert.Equal(0, UserInfoManager.Instance.GetLevelUser("1_1").pos);
	}

	[Fact]
	public void J41_ASurvivalTimeLevelShowsItsRecord()
	{
		// Every listed level, 2_1 included, gets the 20 s time that Player records.
		Player(new[] { "0_1", "0_2", "0_3", "0_4", "1_1", "1_2", "2_1" });
		ToRace("2_1");
		// The 20 s that the profile holds for 2_1.
		Assert.Contains("HUD/Right/LapTime/LapTimeQuad/Record/Sec: 20:", Screen());
	}

	[Fact]
	public void J42_TimeRunningOutLosesASurvivalRace()
	{
		Player(1);
		ToRace(1);
		// No trigger after the start line for fifty seconds lets the time run out, so the player
		// is eliminated and 0_1's position is stored as -1.
		Play("enter TriggerTrack_1", "wait 50");
		Assert.True(RacerManager.Instance.getRacer(0).isEliminated());
		Play("wait 8");
		Assert.Contains("HUD/FinishMenu/FinishMenuQuad/BestLap: en 239", Screen());
		Assert.Equal(-1, UserInfoManager.Instance.GetLevelUser("0_1").pos);
	}

	[Fact]
	public void J42_TheTournamentDataKeepsTheGhostsItsFileNames()
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<gmode name=\"Ghost Tournament\"><rules numLaps=\"2\" numPlayers=\"1\" finishObj=\"1\"/><rulesGI ghostPerLap=\"0\" numGhost=\"3\" colGhost=\"1\"/></gmode>");
		Boot.StartToMenu(StartTests.NewDataFolder());
		// CreateGameRulesData picks the class from the mode name, and ReadXML takes numGhost and
		// colGhost from the rulesGI element, giving 3 and true.
		GhostTournamentData data = (GhostTournamentData)GameRulesManager.Instance.CreateGameRulesData("Ghost Tournament");
		data.ReadXML(doc.DocumentElement);
		Assert.Equal(3, data.numGhosts);
		Assert.True(data.colGhost);
	}

	/// <summary>The circuit "MyLoop" built in slot 1 (by the editor's own steps) and raced from its slot view.</summary>
	static void ToSlotRace(string editorButton)
	{
		// Empty slot 1's New Circuit is named MyLoop and set in environment 1, and a tap at board
		// point 1010,1010 comes before EditorTests.BuildLoop lays the loop.
		Play("tap " + editorButton, "tap Slots/1/SlotButton/SlotEmpty/NewCircuit/Quad",
			"type Slots/SlotNameCreator/CircuitName/CircuitNameQuad/CircuitName MyLoop", "tap Slots/SlotNameCreator/Ok/Quad",
			"tap EnvironmentsSlots/1/EnvironmentButton/EnvironmentButtonQuad", "tap GUI/Asset/SelectButton/SelectButton/Quad", "tapat Board 1010 1010");
		EditorTests.BuildLoop();
		// Saving and confirming leads to the slot view, where Time Attack and Go start the race
		// after the countdown.
		Play("tap EditorManager/Tools/SaveExit/Quad", "tap EditorManager/SaveMenu/Yes/Quad", "tap TimeAttackButton/Quad", "tap Go/Quad", "wait 4");
	}

	[Fact]
	public void J40_J42_ASlotsCircuitRacesAgainstItsGhostAndKeepsItsBestTime()
	{
		string data = Player(1);
		ToSlotRace("EditorButton/Quad");
		Assert.IsType<GhostInfinite>(Rules());
		// The second race's laps are the first's: its best lap equals the ghost's time.
		for (int race = 0; race < 2; race++)
		{
			// The second race starts from the slot view that Exit returned to.
			if (race == 1)
				Play("tap TimeAttackButton/Quad", "tap Go/Quad", "wait 4");
			Play("enter TriggerTrack_1");
			// Four laps of triggers 4, 7 and 1 with no waits between them.
			for (int lap = 0; lap < 4; lap++)
				Play("enter TriggerTrack_4", "enter TriggerTrack_7", "enter TriggerTrack_1");
			Play("wait 8");
			Assert.Contains("HUD/FinishMenu/Rewards/Lap4/Lap4Quad/Time: 00:03:09", Screen());
			Exit();
			Assert.Contains("SlotView/CircuitWindow/BestTime: 00:03:09", Screen());
		}
		// Off Android, the ghost for slot 1 goes into the data folder's XML folder under
		// Utilities.ghostFileName plus "1User.bin".
		Assert.True(File.Exists(Path.Combine(data, "XML", Utilities.ghostFileName + "1User.bin")));
	}

	[Fact]
	public void J42_TheEditorsTestDriveShowsItsMessagesAndEnds()
	{
		Player(1);
		// The Dalremex editor button makes the same circuit's race run under
		// GhostTournamentDalremexEditor rules.
		ToSlotRace("DalremexEditorButton/Quad");
		Assert.IsType<GhostTournamentDalremexEditor>(Rules());
		Play("enter TriggerTrack_1", "enter TriggerTrack_4", "enter TriggerTrack_2");
		Assert.Contains("HUD/Message/Quad/Text: en 180", Screen());
		// After the out-of-order entries, two full laps of 4, 7 and 1 end the drive.
		Play("enter TriggerTrack_4", "enter TriggerTrack_7", "enter TriggerTrack_1", "enter TriggerTrack_4", "enter TriggerTrack_7", "enter TriggerTrack_1");
		Assert.True(Rules().isGameEnded());
	}

	[Fact]
	public void J43_ASlotsGhostRecordIsSavedInTheAppsFolderAndTheNextRaceReplaysIt()
	{
		// On Android the ghost goes to the app's own folder, apart from the game data.
		string data = Player(1);
		Application.platform = RuntimePlatform.Android;
		// persistentDataPath points inside the test's own folder and is created first, so the
		// ghost's location can be checked there.
		Application.persistentDataPath = Path.Combine(data, "app");
		Directory.CreateDirectory(Application.persistentDataPath);
		ToSlotRace("EditorButton/Quad");
		Play("enter TriggerTrack_1");
		// The half-second waits let game time pass between triggers in the recorded laps.
		for (int lap = 0; lap < 4; lap++)
			Play("enter TriggerTrack_4", "wait 0.5", "enter TriggerTrack_7", "wait 0.5", "enter TriggerTrack_1");
		Play("wait 8");
		Exit();
		Assert.True(File.Exists(Path.Combine(data, "app", Utilities.ghostFileName + "1User.bin")));

		// The next Time Attack race loads the saved ghost: GhostUser's mesh is shown, and its
		// position changes over two seconds of engine time.
		Play("tap TimeAttackButton/Quad", "tap Go/Quad", "wait 4");
		Transform ghost = GameObject.Find("GhostUser").transform;
		Assert.True(ghost.GetComponentInChildren<MeshRenderer>().enabled);
		Vector3 at = ghost.position;
		EngineLoop.Run(2f);
		Assert.NotEqual(at, ghost.position);
	}

	[Fact]
	public void J44_PauseRestartShipSelectionAndExit()
	{
		string data = Player(1);
		ToRace(1);
		Play("enter TriggerTrack_1", "tap HUD/Pause/Quad");
		// Pausing sets Time.timeScale to 0, and Continue sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("HUD/PauseMenu/LineIzq/Quad/Text: en 82 : 0  -  1", Screen());
		Play("tap PauseMenu/Continue/Quad");
		Assert.Equal(1f, Time.timeScale);

		// Answering No at the exit confirmation keeps the pause menu open.
		Play("tap HUD/Pause/Quad", "tap PauseMenu/Exit/Quad", "tap ConfirmationMenuExit/No/Quad");
		Assert.True(GameObject.Find("HUD/PauseMenu").activeSelf);
		// A confirmed Restart reloads the race, with no triggers counted and the race started
		// again after the countdown.
		Play("tap PauseMenu/Restart/Quad", "tap ConfirmationMenuRestart/Yes/Quad", "wait 4");
		Assert.Equal("RacingGame", Scene());
		Assert.Equal(0, RacerManager.Instance.getRacer(0).getNumTriggers());
		Assert.True(Rules().isGameStart());

		Play("tap HUD/Pause/Quad", "tap PauseMenu/ShipSelection/Quad", "tap ConfirmationMenuRestartNaveSelec/Yes/Quad");
		Assert.Equal("Menu Naves", Scene());
		// Exiting from the pause menu must restore timeScale to 1, or the menus would stay frozen.
		Play("tap Go/Quad", "wait 4", "tap HUD/Pause/Quad", "tap PauseMenu/Exit/Quad", "tap ConfirmationMenuExit/Yes/Quad");
		Assert.Equal("Menu", Scene());
		Assert.Equal(1f, Time.timeScale);
		// The pause menu's Menu button is checked from a fresh start and must also leave with time
		// running.
		Boot.StartToMenu(data);
		ToRace(1);
		Play("tap HUD/Pause/Quad", "tap PauseMenu/Menu/Quad");
		Assert.Equal("Menu", Scene());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J07_TheFirstRacesTutorialChoosesTheControls()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		// A new profile opens on the tutorial popup; two Next taps lead into the first race, where
		// each control button stores its name in PlayerPrefs.
		Play("tap WarningTutorial/TutorialPopUp/Next/Quad", "tap WarningTutorial/TutorialPopUp/Next/Quad", "wait 10", "tap HUD/GameTutorial/Accelerometer/Quad");
		Assert.Equal("Accelerometer", PlayerPrefs.GetString("ControlSelected"));
		Play("tap HUD/GameTutorial/Pad/Quad");
		Assert.Equal("Classic", PlayerPrefs.GetString("ControlSelected"));
	}

	[Fact]
	public void J40_TheCountdownStartsTheRaceOnce()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		// The rules are swapped for a CountingRules, and a CountDown plays an empty clip; after
		// five seconds of engine time, StartGame must have run exactly once.
		CountingRules rules = new GameObject("Rules").AddComponent<CountingRules>();
		GameRulesManager.Instance.rules = rules;
		GameObject countDown = new GameObject("CountDown");
		countDown.AddComponent<Animation>().clip = new AnimationClip();
		countDown.AddComponent<CountDown>();
		countDown.GetComponent<Animation>().Play();
		EngineLoop.Run(5f);
		Assert.Equal(1, rules.starts);
	}

	/// <summary>
	/// Awake and Start do nothing, so the component needs no race scene; StartGame counts its calls
	/// and sets gameStart.
	/// </summary>
	class CountingRules : GameRules
	{
		public int starts;
		public override void Awake() { }
		protected override void Start() { }
		public override void StartGame() { starts++; gameStart = true; }
	}

	[Fact]
	public void J46_ANewPlayersTutorialLeadsFromTheMenuToTheFirstRaceWhichStopsForItsOwn()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Assert.Contains("WarningTutorial/TutorialPopUp/Message: en 111", Screen());
		// The Back key, pressed twice, also moves on; each highlight's own depth is kept to put back.
		int careerDepth = UnityEngine.Object.FindObjectOfType<WarningTutorial>().buttonsFrontDepth[0];
		Assert.Contains("WarningTutorial/TutorialPopUp/Message: en 112", Play("key Escape", "key Escape", "tap WarningTutorial/TutorialPopUp/Next/Quad", "screen"));
		// The Career button gets back the depth saved before its highlight.
		Assert.Equal(careerDepth, GameObject.Find("Career").GetComponent<ButtonScriptQuad>().depth);
		Assert.NotEqual(-38, UnityEngine.Object.FindObjectOfType<WarningTutorial>().buttonsFrontDepth[0]);
		// The second Next selects 0_1, and its race then stops at timeScale 0 for the race's own
		// tutorial until Ok.
		Play("tap WarningTutorial/TutorialPopUp/Next/Quad", "wait 10");
		Assert.Equal("0_1", LevelsManager.Instance.getLevelSelected().getUniqueName());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("HUD/GameTutorial").activeSelf);
		Play("tap HUD/GameTutorial/Ok/Quad");
		Assert.Equal(1f, Time.timeScale);
		Play(Laps(1));
		Play("wait 12");
		Exit();
		// Finishing that race saved bTutorial1, so a restart from the same folder shows no popup.
		Boot.StartToMenu(data);
		Assert.True(UserInfoManager.Instance.GetPlayerInfo().bTutorial1);
		Assert.DoesNotContain("WarningTutorial/TutorialPopUp", Screen());
	}

	[Fact]
	public void J46_TheEditorsFirstRunTutorialLeadsToSlotOnesNamePopUp()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		// The editor's first visit shows two messages; SlotNameCreator exists only after the last
		// Next, which also removes the popup.
		Assert.Contains("TutorialWarningEditorPrev/TutorialPopUp/Message: en 124", Play("tap EditorButton/Quad", "screen"));
		Assert.Contains("TutorialWarningEditorPrev/TutorialPopUp/Message: en 125", Play("tap TutorialWarningEditorPrev/TutorialPopUp/Next/Quad", "screen"));
		Assert.Null(GameObject.Find("Slots/SlotNameCreator"));
		Play("tap TutorialWarningEditorPrev/TutorialPopUp/Next/Quad");
		Assert.True(GameObject.Find("Slots/SlotNameCreator").activeSelf);
		Assert.Null(GameObject.Find("TutorialWarningEditorPrev/TutorialPopUp"));
	}
}
