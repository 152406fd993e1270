/*
 * Plays the menu's options through host commands and checks the profile, PlayerPrefs and, for the
 * nickname, the server. Most tests restart on the same data folder to show that each setting
 * survives a new start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J04-J07: the menu's options, played with the host's input from the start.</summary>
public class OptionsTests
{
	public static string Play(params string[] lines)
	{
		// Select runs lazily, but string.Join enumerates in order, so each command runs once in
		// the given order. Their outputs are joined by newlines so a "screen" result can be
		// searched.
		return string.Join("\n", lines.Select(Boot.Command));
	}

	static PlayerInfoClass Player()
	{
		return UserInfoManager.Instance.GetPlayerInfo();
	}

	[Fact]
	public void J04_ATypedNicknameIsFilteredCutSavedAndSentToTheServer()
	{
		string data = StartTests.NewDataFolder();
		GameServer.Server server = new GameServer.Server();
		Boot.StartToMenu(data, server);

		Play("tap OptionsButton/Quad", "tap NickNameButton/Quad", "type GUI MENU/NickName/Field Bob <the> Great Builder", "tap NickName/Send/Quad");

		// With its spaces and angle brackets dropped the input reads "BobtheGreatBuilder", which
		// is cut to its first 11 characters.
		Assert.Equal("BobtheGreat", Player().name);
		Assert.Null(GameObject.Find("GUI MENU/NickName"));
		Assert.Equal("BobtheGreat", server.users.Values.Single().username);
		Boot.StartToMenu(data, server);
		Assert.Equal("BobtheGreat", Player().name);
	}

	[Fact]
	public void J04_ABlankNicknameBecomesTheDefaultName()
	{
		Boot.StartToMenu(StartTests.NewDataFolder());
		Play("tap OptionsButton/Quad", "tap NickNameButton/Quad", "type GUI MENU/NickName/Field Ana", "tap NickName/Ok/Quad");
		Assert.Equal("Ana", Player().name);

		// A name made only of spaces falls back to "Username".
		Play("type GUI MENU/NickName/Field    ", "tap NickName/Ok/Quad");
		Assert.Equal("Username", Player().name);
	}

	[Fact]
	public void J05_MutedMusicAndASlidSoundLevelAreKeptAfterARestart()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);

		Play("tap OptionsButton/Quad", "tap Music/Off/Quad", "slide FXSlider/Box 0.3");

		// Muting sets the music to -80, the floor of Unity's mixer decibel scale. The slider at
		// 0.3 gives a sound level strictly between -40 and 0.
		Assert.Equal(-80, Player().musicVolume);
		Assert.Equal(1, PlayerPrefs.GetInt("MusicMutedByOptions"));
		int sfx = Player().sfxVolume;
		Assert.InRange(sfx, -39, -1);
		Boot.StartToMenu(data);
		Boot.Command("tap OptionsButton/Quad");
		OptionsVolume volume = AudioManager.Instance.GetComponent<OptionsVolume>();
		Assert.Equal(-80, volume.getMusicVolume());
		Assert.Equal(sfx, volume.getSFXVolume());
		// After the restart the Off button is selected again, read back from the saved profile.
		Assert.True(GameObject.Find("Music/Off").GetComponent<ButtonScriptQuad>().isSelected);
	}

	[Fact]
	public void J06_ALanguageButtonRestartsTheMenuInThatLanguageAndKeepsTheProfile()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);
		Play("tap OptionsButton/Quad", "tap Music/Off/Quad");
		GameObject before = GameObject.Find("GUI MENU");

		string screen = Play("tap Language/Spanish/Quad", "tap OptionsButton/Quad", "screen");

		// Texts print as a language code and a text id, so "es 67" shows Spanish loaded. The old
		// menu object is gone because Unity treats destroyed objects as false.
		Assert.Contains("GUI MENU/Options/Language/Title: es 67", screen);
		Assert.False(before);
		Assert.Equal(1, PlayerPrefs.GetInt("idioma"));
		Assert.Equal(-80, Player().musicVolume);
		Boot.StartToMenu(data);
		Assert.Contains("Title: es 67", Play("tap OptionsButton/Quad", "screen"));
		// The language switch and a restart both keep the muted music.
		Assert.Equal(-80, Player().musicVolume);
	}

	[Fact]
	public void J07_GraphicsShadowsAndControlsAreKeptAfterARestart()
	{
		string data = StartTests.NewDataFolder();
		Boot.StartToMenu(data);

		Play("tap OptionsButton/Quad", "tap Graphics/Low/Quad", "tap Shadows/Off/Quad", "tap Controls/Accelerometer/Quad", "tap AutoAccel/Quad", "slide SensPadSlider/Box 0.1");

		Boot.StartToMenu(data);
		Boot.Command("tap OptionsButton/Quad");
		Assert.Equal("L", SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetSelectedProfileID());
		Assert.Equal(0, PlayerPrefs.GetInt("shadows"));
		Assert.True(GameObject.Find("Controls/Accelerometer").GetComponent<ButtonScriptQuad>().isSelected);
		Assert.True(GameObject.Find("Controls/AutoAccel").GetComponent<ButtonScriptQuad>().isSelected);
		// The slider at 0.1 stores a sensitivity between 0.25 and 0.3.
		Assert.InRange(PlayerPrefs.GetFloat("SensAccel"), 0.25f, 0.3f);

		// A finger past the slider's right end gives the highest sensitivity, 0.5, and no more.
		Play("slide SensPadSlider/Box 0.95");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SensAccel"));
	}
}
