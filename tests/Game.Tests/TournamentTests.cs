using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>J60: the weekend tournament against the server stand-in, played with the host's input.</summary>
public class TournamentTests
{
	/// <summary>
	/// Static and shared by the helpers; each test assigns its own server before booting.
	/// </summary>
	static GameServer.Server server;

	static string Play(params string[] lines) { return OptionsTests.Play(lines); }
	static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	static PlayerInfoClass Player() { return UserInfoManager.Instance.GetPlayerInfo(); }
	static GameServer.TournamentEntry Me() { return server.currentTournament.entries[PlayerPrefs.GetString("UserID")]; }

	static void Start(int freeTries = 3)
	{
		// freeTries is set before boot, so the first lobby shows that many tries.
		server = new GameServer.Server { freeTries = freeTries };
		Boot.StartToMenu(StartTests.NewDataFolder(), server);
	}

	/// <summary>Another player's device: registers, names itself, takes a try and sends its race's ghost and time.</summary>
	static void OtherPlayerRaces(string name, float time)
	{
		Dictionary<string, string> form = new Dictionary<string, string> { { "device_id", name } };
		// Only the reply's parse is needed; the new user is read back as the last one in
		// server.users.
		MiniJSON.Json.Deserialize(server.Handle(LoginUserManager._REGISTERURL, form));
		GameServer.User user = server.users.Values.Last();
		// The same form serves the name update and joining the tournament, which takes a try.
		form = new Dictionary<string, string> { { "user_id", user.id }, { "token", user.token }, { "username", name }, { "tournament_id", server.currentTournament.id }, { "ghosts_number", "2" } };
		server.Handle(LoginUserManager._UPDATEINFO, form);
		server.Handle(WeekendTournamentManager._TOURNAMENTPARTICIPATE, form);
		// The race time goes in totT, and the lobby shows it formatted, so 81.5 reads 01:21:50.
		form["xml"] = "<gh n=\"GenericGhost\" mod=\"Nave02\" sk=\"0\" rgb=\"1\"><t t=\"0\"></t><p x=\"0\" y=\"0\" z=\"0\"></p><r x=\"0\" y=\"0\" z=\"0\" w=\"1\"></r><tot totT=\"" + time + "\"></tot></gh>";
		form["invalid"] = "0";
		server.Handle(WeekendTournamentManager._TOURNAMENTSENDGHOST, form);
	}

	/// <summary>From the hangar's Go: the versus screen, the countdown, the start line and two laps through the circuit's nine triggers, the finish.</summary>
	static string Race()
	{
		// Twelve and six seconds cover the versus screen and the countdown.
		List<string> lines = new List<string> { "tap Go/Quad", "wait 12", "wait 6" };
		// For k = 0 to 18, k % 9 + 1 gives 1..9, 1..9 and then 1: the start line, two laps of nine
		// triggers, and the finish.
		for (int k = 0; k < 19; k++)
			lines.AddRange(new[] { "wait 1", "enter TriggerTrack_" + (k % 9 + 1) });
		lines.AddRange(new[] { "wait 5", "screen" });
		return Play(lines.ToArray());
	}

	[Fact]
	public void J60_ARoundEnterRaceTheTimeRankedOnTheServerThePrizeClaimedOnce()
	{
		string data = StartTests.NewDataFolder();
		server = new GameServer.Server();
		Boot.StartToMenu(data, server);
		// A player past the first race's tutorial.
		Player().bTutorial1 = true;
		Assert.Contains("NAttempts: x3", Play("tap WeekendTournament/Quad", "screen"));
		Assert.Contains("PrizesPopUp/Rank2/Pos: # 2 - 3", Play("tap PrizesButton/Quad", "screen"));

		// The race takes one of three tries, leaving 2, and the time it sends must lie between 30
		// and 120 seconds.
		string finish = Play("tap GoButton/Quad") + Race();
		Assert.Equal(2, Me().tries);
		Assert.True(Me().time > 30 && Me().time < 120);
		Assert.Contains("TournamentFinishMenu(Clone)/WeekendTournamentFinishMenuQuad/NPos: 1", finish);
		Assert.Contains("NRecord: " + Utilities.transformTime(Me().time, true), finish);

		// Restart leads back to the lobby, where the player now leads with the same time.
		Assert.Contains("FirstPlayer/FirstPlayerQuad/Time: " + Utilities.transformTime(Me().time, true), Play("tap RestartButton/Quad", "screen"));

		// The weekend passes: the previous tournament's prize, by the server's prize table.
		Play("server weekend", "tap Back/Quad", "tap WeekendTournament/Quad", "tap Back/Quad");
		Assert.Contains("WeekendTournament/PrizeCup: !", Play("screen"));
		string prize = Play("tap WeekendTournament/Quad", "wait 12", "screen");
		Assert.Contains("RewardScreen/WeekendGUI/Position: 1", prize);
		// The totals after the claim are first place's prize.
		Assert.Equal(5000, Player().kohins);
		Assert.Equal(200, Player().tokens);
		Play("tap Exit/Quad");
		Assert.Equal("Menu", Scene());

		// After a reboot the kohins are still 5000, so the prize is not paid a second time.
		Boot.StartToMenu(data, server);
		Play("tap WeekendTournament/Quad");
		Assert.Equal("WeekendTournamentScene", Scene());
		Assert.Equal(5000, Player().kohins);
	}

	[Fact]
	public void J60_RetryFromThePauseMenuTakesATryAndWithNoneLeftOffersTries()
	{
		Start(freeTries: 2);
		Player().bTutorial1 = true;
		// With two free tries, Go takes one and the confirmed restart takes the other, leaving 0.
		Play("tap WeekendTournament/Quad", "tap GoButton/Quad", "tap Go/Quad", "wait 12", "wait 6");
		Play("tap Pause/Quad", "tap PauseMenu/Restart/Quad", "tap ConfirmationMenuRestart/Yes/Quad", "wait 12");
		Assert.Equal(0, Me().tries);
		Assert.Equal("RacingGame", Scene());

		// A third restart with no tries left opens the buy-attempts popup instead, and tries stay
		// 0.
		string offer = Play("wait 6", "tap Pause/Quad", "tap PauseMenu/Restart/Quad", "tap ConfirmationMenuRestart/Yes/Quad", "screen");
		Assert.Contains("ConfirmationMenuRestart/BuyAttemptsPopUp(Clone)/BuyAttemptsPopUpQuad/NPos: --", offer);
		Assert.Equal(0, Me().tries);
	}

	[Fact]
	public void J60_OnAScreenNarrowerThan4To3TheVersusScreenUsesThe4To3Framing()
	{
		// 1280x1024 is 5:4, narrower than 4:3; the finally restores 1280x720 for later tests.
		Screen.SetResolution(1280, 1024, true);
		try { Start(); }
		finally { Screen.SetResolution(1280, 720, true); }
		Player().bTutorial1 = true;
		Play("tap WeekendTournament/Quad", "tap GoButton/Quad", "tap Go/Quad");
		Assert.Equal(Object.FindObjectOfType<LoadingScreenWeekly>().cameraFOV43, GameObject.Find("Camera").GetComponent<Camera>().fieldOfView);
	}

	[Fact]
	public void J60_WithNoTriesLeftGoOffersTriesForTokensAVideoOrThePass()
	{
		StoreService.Reset();
		Start(freeTries: 0);
		Play("tap WeekendTournament/Quad", "tap GoButton/Quad");
		Assert.Equal("WeekendTournamentScene", Scene());
		// With no free tries, Go stays in the lobby and offers tries, with tokens priced at 80.
		Assert.Contains("BuyAttemptsPopUp/TokensButton/Price: 80", Play("screen"));

		// Short of tokens, and the store answers unpaid: nothing is bought.
		Assert.Contains("BuyTokenspopup/Text", Play("tap TokensButton/Quad", "screen"));
		// Buying the pass does nothing while the store has not paid.
		Play("tap GoButton/Quad", "tap WeekendPass/Quad", "tap WeekendPassPopUp/BuyButton/Quad");
		Assert.Equal(0, Me().tries);

		Assert.Contains("NAttempts: x1", Play("tap VideoButton/Quad", "screen"));
		Assert.Equal(1, Me().tries);

		Me().tries = 0;
		// After tries are set back to 0 and 100 tokens granted, buying with tokens leaves 20
		// tokens and 6 tries.
		UserInfoManager.Instance.UpdatePlayerTokens(Player().name, 100, true);
		Play("tap Back/Quad", "tap WeekendTournament/Quad", "tap GoButton/Quad", "tap TokensButton/Quad");
		Assert.Equal(6, Me().tries);
		Assert.Equal(20, Player().tokens);

		// The pass paid: its tries are added on the server once.
		StoreService.TestPay("TPN");
		// Once the pass is paid, opening it from the shop adds 50 tries to the 6, giving 56.
		Play("tap Back/Quad", "tap Shop/WeekendPass/Quad");
		Assert.Equal(56, Me().tries);
		Assert.Contains("NAttempts: x56", Play("tap WeekendTournament/Quad", "screen"));
	}

	[Fact]
	public void J60_TheLeadersGhostIsUnlockedForTokensAndRacesWithThePlayer()
	{
		Start();
		OtherPlayerRaces("Ace", 81.5f);
		OtherPlayerRaces("Bo", 90f);
		// Ace's 81.5 s leads, and Bo's 90 s is listed in the ranking.
		string lobby = Play("tap WeekendTournament/Quad", "screen");
		Assert.Contains("FirstPlayer/FirstPlayerQuad/Pilot: Ace", lobby);
		Assert.Contains("FirstPlayer/FirstPlayerQuad/Time: 01:21:50", lobby);
		Assert.Contains("PlayerRankQuad/Pilot: Bo", lobby);

		// Without tokens, Buy opens the token popup and leaves leaderBought null.
		Assert.Contains("BuyTokenspopup/Text", Play("tap BuyGhost/Quad", "screen"));
		Assert.Null(Me().leaderBought);

		// With exactly 20 tokens the ghost is bought, leaving none, and the entry records Ace.
		UserInfoManager.Instance.UpdatePlayerTokens(Player().name, 20, true);
		Play("tap BuyGhost/Quad");
		Assert.Equal(0, Player().tokens);
		Assert.Equal("Ace", Me().leaderBought.user.username);

		// The versus screen names both other players, and the race took one of the three tries.
		string versus = Play("tap GoButton/Quad", "tap Go/Quad", "wait 6", "screen");
		Assert.Contains("NewPlayerName(Clone)/NameQuad/Name: Ace", versus);
		Assert.Contains("NewPlayerName(Clone)/NameQuad/Name: Bo", versus);
		Assert.Equal(2, Me().tries);
	}

	[Fact]
	public void J60_AServerErrorOrAnUnreadableAnswerAtTheTryKeepsThePlayerOutOfTheRace()
	{
		Start();
		// Moving the weekend on while the lobby is open makes the try fail; no loading screen
		// appears, and the game returns to Menu.
		Play("tap WeekendTournament/Quad", "tap GoButton/Quad", "server weekend", "tap Go/Quad");
		Assert.Null(Object.FindObjectOfType<LoadingScreenWeekly>());
		Play("wait 4");
		Assert.Equal("Menu", Scene());

		Start();
		// Requests to the tournament host go through this handler, which answers HTML to try2 and
		// passes everything else to server.Handle.
		WWW.RegisterHost(new System.Uri(WeekendTournamentManager._TOURNAMENTINFO).Host, (url, form) => url.EndsWith("/try2") ? "<html>busy</html>" : server.Handle(url, form));
		Play("tap WeekendTournament/Quad", "tap GoButton/Quad", "tap Go/Quad", "wait 4");
		Assert.Equal("Menu", Scene());

		// A circuit answer that flags neither success nor error is an error too, not a loading that never ends.
		Start();
		// The circuit/get2 request answers with success and error both "0".
		WWW.RegisterHost(new System.Uri(WeekendTournamentManager._TOURNAMENTINFO).Host, (url, form) => url.EndsWith("/circuit/get2") ? "{\"success\":\"0\",\"error\":\"0\"}" : server.Handle(url, form));
		Play("tap WeekendTournament/Quad", "tap GoButton/Quad", "tap Go/Quad", "wait 4");
		Assert.Equal("Menu", Scene());
	}
}
