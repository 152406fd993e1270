using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J61: the online league played from the start against the server stand-in's league.</summary>
public class LeagueTests : IDisposable
{
	public LeagueTests() { EngineLoop.ThrowExceptions = true; }
	public void Dispose() { EngineLoop.ThrowExceptions = false; }

	/// <summary>A player who reached the league (level 0_3 won) starts the game in the data folder; the server is shared.</summary>
	static void Start(string data, GameServer.Server server)
	{
		Boot.StartToMenu(data, server);
		UserInfoManager.Instance.UpdateLevel("0_3", 1, 30f);
		UserInfoManager.Instance.checkUnlock();
	}

	static string Me() { return PlayerPrefs.GetString("UserID"); }

	[Fact]
	public void EnterAsksTheNicknameOnceAndShowsMyPlaceOnTheBoards()
	{
		GameServer.Server server = new GameServer.Server();
		Start(StartTests.NewDataFolder(), server);
		EditorTests.Play("tap LeagueButton/Quad");
		Assert.Equal("OnlineLeague", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(GameObject.Find("GUI MENU(Clone)/NickName").activeSelf);

		string screen = EditorTests.Play("type NickName/Field Ana", "tap NickName/Send/Quad", "screen");
		Assert.Equal("Ana", server.profiles[Me()]["nickname"]);
		Assert.Contains("Rivals/ProfileWindow/ProfileWindowQuad/PilotPos: 1", screen);
		Assert.Contains("get_player_league_prize", server.requests);
		Assert.True(GameObject.Find("Rivals/ProfileWindow/UploadCircuitButton").activeSelf);
	}

	[Fact]
	public void ALockedLeagueShowsItsPopUpAndANicknameTypedInTheMenuWaitsForTheLeague()
	{
		GameServer.Server server = new GameServer.Server();
		Boot.StartToMenu(StartTests.NewDataFolder(), server);
		EditorTests.Play("tap LeagueButton/Quad", "tap NickNameButton/Quad", "type GUI MENU/NickName/Field Eva", "tap NickName/Send/Quad");
		Assert.True(GameObject.Find("Online/OnlineLockedPopUp").activeSelf);
		Assert.DoesNotContain("save_my_facebook", server.requests);
		Assert.False(OnlineSlotManager.Instance.OnlineMessages.Error.activeSelf);

		UserInfoManager.Instance.GetPlayerInfo().bUnlockOnline = true;
		EditorTests.Play("tap LeagueButton/Quad");
		Assert.Equal("Eva", server.profiles[Me()]["nickname"]);
		Assert.Null(GameObject.Find("GUI MENU(Clone)/NickName"));
	}

	[Fact]
	public void FacebookLogInWithNobodySignedInKeepsTheLeagueProfileWithoutFacebook()
	{
		GameServer.Server server = new GameServer.Server();
		Start(StartTests.NewDataFolder(), server);
		EditorTests.Play("tap LeagueButton/Quad", "type NickName/Field Ana", "tap NickName/Send/Quad", "tap FacebookLogin/Quad", "tap FacebookLogout/Quad");
		Assert.Equal("", server.profiles[Me()]["facebookid"]);
		Assert.Equal("Ana", server.profiles[Me()]["nickname"]);
		Assert.Empty(server.users[Me()].social);
		Assert.Equal("OnlineLeague", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
