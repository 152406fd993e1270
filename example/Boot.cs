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
	static bool profileAtStart;

	public static void Start(string dataFolder, GameServer.Server server = null)
	{
		EngineLoop.Reset();
		Application.dataPath = dataFolder;
		Application.persistentDataPath = dataFolder;
		Directory.CreateDirectory(Path.Combine(dataFolder, "XML"));
		profileAtStart = File.Exists(ProfileFile());

		Server = server ?? new GameServer.Server();
		WWW.ClearHosts();
		foreach (string url in new[] { LoginUserManager._LOGINURL, WeekendTournamentManager._TOURNAMENTINFO, GamedoniaFunctionsManager._CHECKMATCHES, "http://updates.example/" })
			Server.Attach(new Uri(url).Host);

		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;

		// The first scene. Its objects are made inactive and their inspector fields set before they
		// wake, as Unity loads a scene; they wake in this order, and Start runs in the same order,
		// so AudioManager, OptionsVolume and NewUnlockManager start before UserInfoManager.
		GameObject camera = Make("GUI Camera", typeof(Camera));
		camera.tag = "MainCamera";
		GameObject audio = Make("AudioManager", typeof(AudioManager), typeof(OptionsVolume));
		AudioManager audioManager = audio.GetComponent<AudioManager>();
		foreach (string source in new[] { "FXInstant", "FXRespawn", "Music", "MusicEvent", "FXLoop" })
			typeof(AudioManager).GetField(source).SetValue(audioManager, audio.AddComponent<AudioSource>());
		audioManager.MenuMusic = new[] { Resources.Load<AudioClip>("Music/Menu") };
		audio.GetComponent<OptionsVolume>().Master = Resources.Load<UnityEngine.Audio.AudioMixer>("Audio/Master");
		GameObject scene = Make("SceneManager", typeof(SceneManager), typeof(GraphicProfilesManager), typeof(GameProgressTool));
		GraphicProfilesManager graphics = scene.GetComponent<GraphicProfilesManager>();
		graphics.LOW.quality = GraphicQuality.Fastest;
		graphics.MEDIUM.quality = GraphicQuality.Good;
		graphics.HIGHT.quality = GraphicQuality.Beautiful;
		graphics.HIGHT.withShadows = true;
		graphics.ULTRA.quality = GraphicQuality.Fantastic;
		graphics.ULTRA.withShadows = true;
		GameObject[] first = {
			camera, audio,
			Make("LanguageManager", typeof(LanguageManager)),
			Make("NewUnlockManager", typeof(NewUnlockManager)),
			scene,
			Make("OnlineSlotManager", typeof(OnlineSlotManager)),
			Make("EnvironmentsManager", typeof(EnvironmentsManager)),
			Make("ProgressionManager", typeof(ProgressionManager)),
			Make("UserInfoManager", typeof(UserInfoManager), typeof(LoginUserManager), typeof(Cofres), typeof(WeekendTournamentManager),
				typeof(UnityAnalyticsEvents), typeof(PromotionalCodes), typeof(Purchaser)),
			Make("LevelsManager", typeof(LevelsManager)),
			Make("NaveSelectionManager", typeof(NaveSelectionManager)),
			Make("PubliVideosManager", typeof(PubliVideosManager)),
			Make("StartPermissions", typeof(DownloadObbExample), typeof(StartPermissions)) };
		first[first.Length - 1].GetComponent<DownloadObbExample>().enabled = false;
		first[first.Length - 1].GetComponent<StartPermissions>().cam = camera.GetComponent<Camera>();
		foreach (GameObject go in first)
			go.SetActive(true);
	}

	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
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
			+ "\nprofile: " + ProfileFile() + (profileAtStart ? " (read back)" : File.Exists(ProfileFile()) ? " (written)" : " (not written)")
			+ "\nplayer: " + player.name + ", kohins " + player.kohins + ", tokens " + player.tokens + ", energy " + player.energy
			+ "\nuser id: " + PlayerPrefs.GetString("UserID", "");
	}
}
