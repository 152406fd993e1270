// The host's boot: Unity's part of the program's start, shared by the start command and the tests.
// It sets the data folder, attaches the server stand-in to the hosts that the game's code names,
// creates the objects of the first scene with the components that sit on them and their inspector
// fields, and adds the component that starts each scene the code loads. Nothing more.
using System;
using System.IO;
using UnityEngine;

public static class Boot
{
	public static GameServer.Server Server;

	public static void Start(string dataFolder, GameServer.Server server = null)
	{
		EngineLoop.Reset();
		Application.dataPath = dataFolder;
		Application.persistentDataPath = dataFolder;
		Directory.CreateDirectory(Path.Combine(dataFolder, "XML"));

		Server = server ?? new GameServer.Server();
		WWW.ClearHosts();
		foreach (string url in new[] { LoginUserManager._LOGINURL, WeekendTournamentManager._TOURNAMENTINFO, GamedoniaFunctionsManager._CHECKMATCHES, "http://updates.example/" })
			Server.Attach(new Uri(url).Host);

		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;

		// The first scene. Awake runs as each component is added, so the managers that others
		// call from their Awake come first; Start runs in the same order, so AudioManager,
		// OptionsVolume and NewUnlockManager start before UserInfoManager.
		GameObject camera = new GameObject("GUI Camera");
		camera.AddComponent<Camera>();
		camera.tag = "MainCamera";
		GameObject audio = new GameObject("AudioManager");
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		foreach (string source in new[] { "FXInstant", "FXRespawn", "Music", "MusicEvent", "FXLoop" })
			typeof(AudioManager).GetField(source).SetValue(audioManager, audio.AddComponent<AudioSource>());
		audioManager.MenuMusic = new[] { new AudioClip() };
		audio.AddComponent<OptionsVolume>().Master = new UnityEngine.Audio.AudioMixer();
		new GameObject("LanguageManager").AddComponent<LanguageManager>();
		new GameObject("NewUnlockManager").AddComponent<NewUnlockManager>();
		GameObject scene = new GameObject("SceneManager");
		scene.AddComponent<SceneManager>();
		scene.AddComponent<GraphicProfilesManager>();
		scene.AddComponent<GameProgressTool>();
		new GameObject("OnlineSlotManager").AddComponent<OnlineSlotManager>();
		new GameObject("EnvironmentsManager").AddComponent<EnvironmentsManager>();
		new GameObject("ProgressionManager").AddComponent<ProgressionManager>();
		GameObject user = new GameObject("UserInfoManager");
		user.AddComponent<UserInfoManager>();
		user.AddComponent<LoginUserManager>();
		user.AddComponent<Cofres>();
		user.AddComponent<WeekendTournamentManager>();
		user.AddComponent<UnityAnalyticsEvents>();
		user.AddComponent<PromotionalCodes>();
		user.AddComponent<Purchaser>();
		new GameObject("LevelsManager").AddComponent<LevelsManager>();
		new GameObject("NaveSelectionManager").AddComponent<NaveSelectionManager>();
		new GameObject("PubliVideosManager").AddComponent<PubliVideosManager>();
		GameObject start = new GameObject("StartPermissions");
		start.AddComponent<DownloadObbExample>().enabled = false;
		start.AddComponent<StartPermissions>().cam = camera.GetComponent<Camera>();
	}

	/// <summary>What Unity's scene would hold: the component that starts the scene.</summary>
	static void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		switch (scene.name)
		{
		case "ExternalToInternal":
			new GameObject("ExternalToInternal").AddComponent<ExternalToInternal>();
			break;
		case "Dalremex":
			AutoLoadMenu load = new GameObject("AutoLoadMenu").AddComponent<AutoLoadMenu>();
			load.checkVersionApp = true;
			load.changeScene = "Menu";
			break;
		case "Menu":
			new GameObject("GlobalServerVariablesCheck").AddComponent<GlobalServerVariablesCheck>();
			break;
		}
	}

	public static bool RunUntilMenu(int maxFrames)
	{
		return EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu", maxFrames);
	}

	public static string ProfileFile()
	{
		return Path.Combine(Application.dataPath, "XML", Utilities.progressFileName + ".bin");
	}

	public static string Describe()
	{
		PlayerInfoClass player = UserInfoManager.Instance.GetPlayerInfo();
		return "scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
			+ "\nprofile: " + ProfileFile() + (File.Exists(ProfileFile()) ? "" : " (not written)")
			+ "\nplayer: " + player.name + ", kohins " + player.kohins + ", tokens " + player.tokens + ", energy " + player.energy
			+ "\nuser id: " + PlayerPrefs.GetString("UserID", "");
	}
}
