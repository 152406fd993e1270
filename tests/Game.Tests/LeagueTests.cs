/*
 * Drives the online league end to end through scripted commands, where every player gets a
 * separate data folder but shares one GameServer.Server, so a later player sees what an earlier
 * one uploaded. Built plays the editor once per test run to make a loop and its recorded ghost.
 * Ana copies those files into a fresh folder and uploads them to the given server. Player boots to
 * the menu and unlocks the league. Enter opens the league and sends a nickname. Each test then
 * checks the server's profiles, circuits, matches and prizes against the text the screen prints.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J61: the online league played from the start: players on one server stand-in, each on a data folder of their own.</summary>
public class LeagueTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so the flag is on for the span of each test and
	/// turned off again by Dispose.
	/// </summary>
	public LeagueTests() { EngineLoop.ThrowExceptions = true; }
	public void Dispose() { EngineLoop.ThrowExceptions = false; }

	static string Play(params string[] lines) { return EditorTests.Play(lines); }
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	/// <summary>
	/// The server keys its profiles and users by this stored id, so it names whichever player was
	/// booted last.
	/// </summary>
	static string Me() { return PlayerPrefs.GetString("UserID"); }

	/// <summary>A player who won the campaign's first three levels (the test's own profile) starts the game on the server.</summary>
	static string Player(GameServer.Server server, string data = null)
	{
		// A given folder restarts that player on their saved profile, which is how tests switch
		// back to Ana or Bob on the same server.
		data = data ?? StartTests.NewDataFolder();
		Boot.StartToMenu(data, server);
		// Records levels 0_1, 0_2 and 0_3 before checkUnlock runs. A fresh profile without them
		// gets the locked pop-up, as the last test shows.
		for (int n = 1; n <= 3; n++)
			UserInfoManager.Instance.UpdateLevel("0_" + n, 1, 20f);
		UserInfoManager.Instance.checkUnlock();
		return data;
	}

	static void Enter(string nickname)
	{
		Play("tap LeagueButton/Quad", "type NickName/Field " + nickname, "tap NickName/Send/Quad");
	}

	/// <summary>Go in the hangar (unless the race is already on), then four laps of the editor's loop; a pause before each lap makes it slower.</summary>
	static void Race(int pause, bool go = true)
	{
		// Pass go as false when the race is already running, as after a revenge tap.
		if (go)
			Play("tap Go/Quad");
		Play("wait 4", "enter TriggerTrack_1");
		// Each lap passes triggers 4, 7 and 1 in that order. Ana's ghost was recorded with a pause
		// of 2, so a racer pausing 4 per lap finishes behind it and one pausing 0 finishes ahead.
		for (int lap = 0; lap < 4; lap++)
			Play("wait " + pause, "enter TriggerTrack_4", "enter TriggerTrack_7", "enter TriggerTrack_1");
		// Gives the game time after the last trigger so that the finish menu exists when callers
		// tap it.
		Play("wait 8");
	}

	/// <summary>Ana's device: the loop "MyLoop" built in slot 1 and its ghost raced for the league (played once, then copied).</summary>
	static readonly Lazy<string> Built = new Lazy<string>(() =>
	{
		// Lazy runs this body once per process, and later tests reuse only its folder. It saves
		// the loop to slot 1, and its league steps run on Boot.Server, not on any test's server.
		string data = EditorTests.ToEditor();
		EditorTests.BuildLoop();
		Play("tap EditorManager/Tools/SaveExit/Quad", "tap EditorManager/SaveMenu/Yes/Quad");
		Player(Boot.Server, data);
		Enter("Ana");
		Play("tap Rivals/ProfileWindow/UploadCircuitButton/Quad", "tap Slots/1/SlotButton/SlotButtonQuad");
		// No upload is offered for the slot until a ghost has been recorded for it.
		Assert.Null(GameObject.Find("UploadButton"));
		Play("tap RecGhostButton/Quad");
		Race(2);
		Play("tap HUD/FinishMenu/Exit/Quad");
		return data;
	});

	/// <summary>Ana starts her device on this server, enters the league and uploads her circuit and ghost.</summary>
	static string Ana(GameServer.Server server)
	{
		string data = StartTests.NewDataFolder();
		// Only the XML subfolder is copied. It is enough for Ana's upload to give the new server a
		// circuit with a non-empty ghost.
		Directory.CreateDirectory(Path.Combine(data, "XML"));
		foreach (string file in Directory.GetFiles(Path.Combine(Built.Value, "XML")))
			File.Copy(file, Path.Combine(data, "XML", Path.GetFileName(file)));
		Player(server, data);
		Play("tap LeagueButton/Quad", "tap Rivals/ProfileWindow/UploadCircuitButton/Quad", "tap Slots/1/SlotButton/SlotButtonQuad", "tap UploadButton/Quad");
		return data;
	}

	[Fact]
	public void EnterAndSeeMyPlacesAndTheBuildersBoard()
	{
		GameServer.Server server = new GameServer.Server();
		Ana(server);
		Player(server);
		Play("tap LeagueButton/Quad");
		Assert.Equal("OnlineLeague", Scene());
		Assert.True(GameObject.Find("GUI MENU(Clone)/NickName").activeSelf);
		string screen = Play("type NickName/Field Bob", "tap NickName/Send/Quad", "screen");
		// The nickname reaches the server profile under the booted player's id.
		Assert.Equal("Bob", server.profiles[Me()]["nickname"]);
		// Bob has raced nobody yet and ranks 1 as a pilot, but 2 as a creator behind Ana, whose
		// circuit is on the server.
		Assert.Contains("Rivals/ProfileWindow/ProfileWindowQuad/PilotPos: 1", screen);
		Assert.Contains("Rivals/ProfileWindow/ProfileWindowQuad/CreatorPos: 2", screen);
		Assert.Contains("Rivals/ProfileWindow/Rival1/Rival1Quad/Name: Ana", screen);
		Assert.Contains("Rival1/StatisticsWindow/StatisticsWindowQuad/Reward: en 313 x 1.0", screen);

		// One like from Bob gives Ana 1 like on the creators board, worth BuilderLike points.
		Play("tap Rival1/Rival1Quad", "tap LikeButton/Quad", "tap Back/Quad");
		Play("tap CreatorsButton/Quad");
		// Bob has uploaded no circuit, so opening the creators board first shows this pop-up.
		Assert.True(GameObject.Find("Creators/NoCircuitPopUp").activeSelf);
		screen = Play("tap NoCircuitPopUp/Back/Quad", "screen");
		Assert.Contains("Creators/Leaderboard/Leader1/Leader1Quad/Username: Ana", screen);
		Assert.Contains("Creators/Leaderboard/Leader1/Leader1Quad/Likes: 1", screen);
		Assert.Contains("Creators/Leaderboard/Leader1/Leader1Quad/Points: " + GameServer.Server.BuilderLike, screen);
		Assert.DoesNotContain("Leader2", screen);
		Assert.DoesNotContain("Pilots/Leaderboard/Leader1", Play("tap PilotsButton/Quad", "screen"));
	}

	[Fact]
	public void RaceARivalCircuitLoseThenWinTheRevengeAndSeeItOnTheServer()
	{
		GameServer.Server server = new GameServer.Server();
		Ana(server);
		Player(server);
		Enter("Bob");
		// Time attack leads to the hangar scene before the race.
		Play("tap Rival1/Rival1Quad", "tap TimeAttackButton/Quad");
		Assert.Equal("Menu Naves", Scene());
		Race(4);
		Assert.NotNull(GameObject.Find("HUD/FinishMenu/Revenge"));
		GameServer.LeagueCircuit circuit = server.circuits.Single();
		// With a pause of 4 Bob loses, so the circuit has been played once and has won once.
		Assert.Equal(new[] { 1, 1 }, new[] { circuit.numPlayed, circuit.numWin });

		GameRules lost = GameRulesManager.Instance.rules;
		Play("tap HUD/FinishMenu/Revenge/Quad");
		// A second tap is made only if the first did not replace the rules object, so the test
		// passes whichever tap starts the revenge.
		if (GameRulesManager.Instance.rules == lost)
			Play("tap HUD/FinishMenu/Revenge/Quad");
		Race(0, false);
		GameServer.LeagueMatch won = server.matches.Last();
		Assert.True(won.win && !won.open && won.points > 100);
		// The won revenge counts as a second play but not as a circuit win, and the match is
		// closed with more than 100 points.
		Assert.Equal(new[] { 2, 1 }, new[] { circuit.numPlayed, circuit.numWin });
		Play("tap HUD/FinishMenu/Exit/Quad");
		// Leaving may take one or two exits, depending on whether the race scene is still active
		// after the first.
		if (Scene() == "RacingGame")
			Play("tap HUD/FinishMenu/Exit/Quad");
		Assert.Equal("OnlineLeagueSlotView", Scene());
		Assert.Contains("PointsWindow/PointsWindowQuad/Points: " + won.points, Play("screen"));

		string screen = Play("tap Back/Quad", "tap HistoryButton/Quad", "screen");
		Assert.Contains("History/ProfileWindow/Rival1/Winner/Points: " + won.points, screen);
		Assert.Contains("History/ProfileWindow/Rival2/Rival2Quad/Name: Ana", screen);
		// After Bob beats it, Ana's circuit is no longer offered on a refresh.
		Assert.DoesNotContain("Rivals/ProfileWindow/Rival1", Play("tap MatchmakingButton/Quad", "tap Refresh/Quad", "screen"));
		screen = Play("tap PilotsButton/Quad", "screen");
		Assert.Contains("Pilots/Leaderboard/Leader1/Leader1Quad/Username: Bob", screen);
		Assert.Contains("Pilots/Leaderboard/Leader1/Leader1Quad/Points: " + won.points, screen);
		Play("tap MatchmakingButton/Quad", "tap HistoryButton/Quad", "tap History/ProfileWindow/Rival2/Rival2Quad");
		Assert.Equal("OnlineLeagueSlotView", Scene());
	}

	[Fact]
	public void UploadThenDownloadIntoASlotForAVideo()
	{
		GameServer.Server server = new GameServer.Server();
		string ana = Ana(server);
		// The circuit's id comes from the loop's name, and its ghost was sent along with it.
		Assert.Equal("MyLoop", server.circuits.Single().id);
		Assert.NotEmpty(server.circuits.Single().ghost);
		Assert.True(GameObject.Find("Rivals/ProfileWindow/MyCircuitButton").activeSelf);

		string bob = Player(server);
		Enter("Bob");
		// Paying by video for the download leads to the slot picker, and the empty slot 1 receives
		// the circuit.
		Play("tap Rival1/Rival1Quad", "tap DownloadButton/Quad", "tap DownloadCircuitPopUp/Video/Quad");
		Assert.Equal("Slots", Scene());
		Play("tap Slots/1/SlotButton/SlotEmpty/Downloaded/Quad");
		Assert.Equal("OnlineLeagueSlotView", Scene());
		Assert.Equal(1, server.circuits.Single().downloads);
		// The downloaded slot file is stored encrypted, so it is decrypted and parsed before the
		// circuit's name is read.
		Assert.Equal("MyLoop", Utilities.ParseTrackXML(Utilities.Decrypt(File.ReadAllText(Path.Combine(bob, "XML", "slot1.bin")))).getCircuitName());
		Assert.Contains("OnlineCircuitInfoWindowQuad/Downloads: 1", Play("screen"));
	}

	[Fact]
	public void TheLeaguesEndEmptiesTheBoardsTakesTheCircuitsAwayAndItsPrizeIsClaimedOnce()
	{
		GameServer.Server server = new GameServer.Server();
		string ana = Ana(server);
		Player(server);
		Enter("Bob");
		// The "server league" command ends the league right after Bob's like, which gives Ana the
		// only builder prize.
		Play("tap Rival1/Rival1Quad", "tap LikeButton/Quad", "server league");
		// The boards were emptied, so Bob now ranks first as a creator, and no rival is left to
		// list.
		Assert.Contains("Rivals/ProfileWindow/ProfileWindowQuad/CreatorPos: 1", Play("tap Back/Quad", "screen"));
		Assert.DoesNotContain("Rivals/ProfileWindow/Rival1", Play("screen"));
		Assert.Empty(server.circuits);

		// Restarting Ana on her own folder on this server is what shows her the results pop-up.
		Player(server, ana);
		int tokens = UserInfoManager.Instance.GetPlayerInfo().tokens;
		string screen = Play("tap LeagueButton/Quad", "screen");
		Assert.Contains("CreatorsResultsPopUp/CreatorsResultsPopUpQuad/Position: en 109: 1", screen);
		screen = Play("tap CreatorsResultsPopUp/Claim/Quad", "screen");
		// Claiming adds 100 tokens, and the server marks the builder prize as claimed.
		Assert.Equal(tokens + 100, UserInfoManager.Instance.GetPlayerInfo().tokens);
		Assert.Matches("Cofres/CameraRenderCofre/Prize: .+", screen);
		Assert.True(server.prizes.Single(p => p.builder).claimed);

		// A second restart shows no pop-up and leaves tokens unchanged, so the prize is paid once.
		// Her circuit was taken away, so the upload button is back.
		Player(server, ana);
		Play("tap LeagueButton/Quad");
		Assert.Null(GameObject.Find("CreatorsResultsPopUp"));
		Assert.Equal(tokens + 100, UserInfoManager.Instance.GetPlayerInfo().tokens);
		Assert.True(GameObject.Find("Rivals/ProfileWindow/UploadCircuitButton").activeSelf);
		Assert.Null(GameObject.Find("Rivals/ProfileWindow/MyCircuitButton"));
		Assert.DoesNotContain("Creators/Leaderboard/Leader1", Play("tap CreatorsButton/Quad", "screen"));
	}

	[Fact]
	public void TokensOrAVideoPayForADownloadAndAGhostAndShortOfTokensNothingIsBought()
	{
		GameServer.Server server = new GameServer.Server();
		Ana(server);
		Player(server);
		Enter("Bob");
		Play("tap Rival1/Rival1Quad", "tap DownloadButton/Quad", "tap DownloadCircuitPopUp/Tokens/Quad");
		// Bob's starting tokens pay for neither the download nor the ghost, and the server records
		// no download and no unlock.
		Assert.True(GameObject.Find("NoTokensPopUp").activeSelf);
		Play("tap NoTokensPopUp/Close/Quad", "tap ActivateGhostButton/Quad", "tap SeeGhostPopUp/Tokens/Quad");
		Assert.True(GameObject.Find("NoTokensPopUp").activeSelf);
		GameServer.LeagueCircuit circuit = server.circuits.Single();
		Assert.Equal(0, circuit.downloads);
		Assert.Empty(circuit.unlockedBy);

		// After 8 tokens are added, the ghost leaves Bob 5 tokens and the download takes those 5,
		// down to 0.
		UserInfoManager.Instance.UpdatePlayerTokens("Bob", 8, true);
		Play("tap NoTokensPopUp/Close/Quad", "tap ActivateGhostButton/Quad", "tap SeeGhostPopUp/Tokens/Quad");
		Assert.Equal(new[] { Me() }, circuit.unlockedBy);
		Assert.Equal(5, UserInfoManager.Instance.GetPlayerInfo().tokens);
		Play("tap DownloadButton/Quad", "tap DownloadCircuitPopUp/Tokens/Quad");
		Assert.Equal("Slots", Scene());
		Assert.Equal(0, UserInfoManager.Instance.GetPlayerInfo().tokens);
		Assert.Equal(1, circuit.downloads);
	}

	[Fact]
	public void AServerErrorShowsTheLeaguesErrorAndGoesBackToTheMenu()
	{
		GameServer.Server server = new GameServer.Server();
		Ana(server);
		Player(server);
		Enter("Bob");
		Play("tap Rival1/Rival1Quad");
		// Expiring the circuit now makes the next league request fail.
		server.circuits.Single().expires = DateTime.UtcNow;
		Boot.Command("tap LikeButton/Quad");
		Assert.True(OnlineSlotManager.Instance.OnlineMessages.Error.activeSelf);
		// The error stays up for about four seconds, then the game returns to the menu and hides
		// it.
		Play("wait 4");
		Assert.Equal("Menu", Scene());
		Assert.False(OnlineSlotManager.Instance.OnlineMessages.Error.activeSelf);
	}

	[Fact]
	public void AMatchLeftUnfinishedIsLostAndANicknameTypedBeforeTheLeagueWaitsForIt()
	{
		GameServer.Server server = new GameServer.Server();
		Ana(server);
		string bob = Player(server);
		Play("tap OptionsButton/Quad", "tap NickNameButton/Quad", "type GUI MENU/NickName/Field Bob", "tap NickName/Send/Quad");
		// A nickname typed in the options before the league was ever opened creates no server
		// profile and shows no error.
		Assert.False(server.profiles.ContainsKey(Me()));
		Assert.False(OnlineSlotManager.Instance.OnlineMessages.Error.activeSelf);
		Play("tap LeagueButton/Quad");
		// Opening the league sends the waiting nickname and skips the league's own nickname
		// pop-up.
		Assert.Equal("Bob", server.profiles[Me()]["nickname"]);
		Assert.Null(GameObject.Find("GUI MENU(Clone)/NickName"));

		Play("tap Rival1/Rival1Quad", "tap TimeAttackButton/Quad", "tap Go/Quad");
		// Tapping Go opens a match on the server, and restarting the player abandons it mid-race.
		Assert.True(server.matches.Single().open);
		Player(server, bob);
		Play("tap LeagueButton/Quad", "tap HistoryButton/Quad");
		// The history screen closes the abandoned match as lost, so it counts as a win for the
		// circuit.
		Assert.False(server.matches.Single().open || server.matches.Single().win);
		Assert.Equal(1, server.circuits.Single().numWin);
		Assert.True(GameObject.Find("History/ProfileWindow/Rival1/Loser").activeSelf);
	}

	[Fact]
	public void ALockedLeagueShowsItsPopUpAndFacebookLogInWithNobodySignedInLeavesTheProfileAsItWas()
	{
		GameServer.Server server = new GameServer.Server();
		Boot.StartToMenu(StartTests.NewDataFolder(), server);
		Play("tap LeagueButton/Quad");
		// Without the three campaign levels the league stays locked, and the game stays on the
		// menu.
		Assert.True(GameObject.Find("Online/OnlineLockedPopUp").activeSelf);
		Assert.Equal("Menu", Scene());

		// Setting the unlock flag directly lets the test enter the league without playing levels.
		UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline = true;
		Enter("Ana");
		Play("tap FacebookLogin/Quad", "tap FacebookLogout/Quad");
		// Logging in and out with no account signed in leaves an empty social id and the nickname
		// that was sent before.
		Assert.Equal("", server.profiles[Me()]["facebookid"]);
		Assert.Equal("Ana", server.profiles[Me()]["nickname"]);
		Assert.Empty(server.users[Me()].social);
		Assert.Equal("OnlineLeague", Scene());
	}
}
