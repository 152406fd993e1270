// The host's boot: Unity's part of the program's start, shared by the start command and the tests.
// It sets the data folder, attaches the server stand-in to the hosts that the game's code names,
// creates the objects of the first scene with the components that sit on them and their inspector
// fields, and loads the view of each scene the code loads. Then it plays the player's input (Command).
using System;
using System.IO;
using System.Text;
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
		// The desktop game keeps its QR pictures in the DalremexQR folder of its data.
		Directory.CreateDirectory(Path.Combine(dataFolder, "DalremexQR"));
		profileAtStart = File.Exists(ProfileFile());

		GamedoniaFunctionsManager.myID = null;	// a new start of the app: no league session yet
		Server = server ?? new GameServer.Server();
		WWW.ClearHosts();
		foreach (string url in new[] { LoginUserManager._LOGINURL, WeekendTournamentManager._TOURNAMENTINFO, GamedoniaFunctionsManager._CHECKMATCHES, "http://updates.example/" })
			Server.Attach(new Uri(url).Host);

		EngineLoop.SceneSetup = LoadView;

		// The first scene. Its objects are made inactive and their inspector fields set before they
		// wake, as Unity loads a scene; they wake in this order, and Start runs in the same order,
		// so AudioManager, OptionsVolume and NewUnlockManager start before UserInfoManager.
		GameObject camera = Make("GUI Camera", typeof(Camera), typeof(DontDestroy));
		GameObject audio = Make("AudioManager", typeof(AudioManager), typeof(OptionsVolume), typeof(DontDestroy));
		AudioManager audioManager = audio.GetComponent<AudioManager>();
		foreach (string source in new[] { "FXInstant", "FXRespawn", "Music", "MusicEvent", "FXLoop" })
			typeof(AudioManager).GetField(source).SetValue(audioManager, audio.AddComponent<AudioSource>());
		// Every clip list of the inspector: blank clips (EventFX is read by its 21 fixed slots).
		foreach (System.Reflection.FieldInfo clips in typeof(AudioManager).GetFields())
			if (clips.FieldType == typeof(AudioClip[]))
			{
				AudioClip[] list = new AudioClip[21];
				for (int i = 0; i < list.Length; i++)
					list[i] = Resources.Load<AudioClip>("Sounds/" + clips.Name + i);
				clips.SetValue(audioManager, list);
			}
		audio.GetComponent<OptionsVolume>().Master = Resources.Load<UnityEngine.Audio.AudioMixer>("Audio/Master");
		GameObject scene = Make("SceneManager", typeof(SceneManager), typeof(GraphicProfilesManager), typeof(GameProgressTool));
		GraphicProfilesManager graphics = scene.GetComponent<GraphicProfilesManager>();
		graphics.LOW.quality = GraphicQuality.Fastest;
		graphics.MEDIUM.quality = GraphicQuality.Good;
		graphics.HIGHT.quality = GraphicQuality.Beautiful;
		graphics.HIGHT.withShadows = true;
		graphics.ULTRA.quality = GraphicQuality.Fantastic;
		graphics.ULTRA.withShadows = true;
		// Each profile's resolution caps by screen ratio, by height: 480, 720, 1080 and 1440 lines.
		GraphicProfile[] profiles = { graphics.LOW, graphics.MEDIUM, graphics.HIGHT, graphics.ULTRA };
		int[] lines = { 480, 720, 1080, 1440 };
		for (int i = 0; i < profiles.Length; i++)
		{
			profiles[i].maxResolution_16_9 = new Vector2(lines[i] * 16 / 9, lines[i]);
			profiles[i].maxResolution_16_10 = new Vector2(lines[i] * 16 / 10, lines[i]);
			profiles[i].maxResolution_3_2 = new Vector2(lines[i] * 3 / 2, lines[i]);
			profiles[i].maxResolution_4_3 = new Vector2(lines[i] * 4 / 3, lines[i]);
		}
		// The league's loading and error messages: a child of the persistent OnlineSlotManager.
		GameObject online = Make("OnlineSlotManager", typeof(OnlineSlotManager));
		GameObject messages = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Promotionals/OnlineLoadingAndError"));
		messages.transform.parent = online.transform;
		online.GetComponent<OnlineSlotManager>().OnlineMessages = messages.GetComponent<OnlineLoadingAndError>();
		GameObject[] first = {
			camera, audio,
			Make("LanguageManager", typeof(LanguageManager)),
			Make("NewUnlockManager", typeof(NewUnlockManager)),
			scene,
			online,
			Make("EnvironmentsManager", typeof(EnvironmentsManager)),
			Make("ProgressionManager", typeof(ProgressionManager)),
			Make("UserInfoManager", typeof(UserInfoManager), typeof(LoginUserManager), typeof(Cofres), typeof(WeekendTournamentManager),
				typeof(UnityAnalyticsEvents), typeof(PromotionalCodes), typeof(Purchaser)),
			Make("LevelsManager", typeof(LevelsManager)),
			Make("NaveSelectionManager", typeof(NaveSelectionManager)),
			Make("PubliVideosManager", typeof(PubliVideosManager)),
			Make("NotificationsManager", typeof(NotificationsManager)),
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

	/// <summary>What Unity's scene would hold: the scene's view file, Views/&lt;scene&gt;.prefab, when there is one.</summary>
	static void LoadView(string scene)
	{
		string file = Path.Combine(Path.GetDirectoryName(Resources.RootPath), "Views", scene + ".prefab");
		if (File.Exists(file))
			EngineLoop.LoadView(file);
	}

	/// <summary>The start command before the player's input: the first scene, then frames until "Menu" waits for the player.</summary>
	public static bool StartToMenu(string dataFolder, GameServer.Server server = null)
	{
		Start(dataFolder, server);
		bool menu = RunUntilMenu(3000);
		Settle();
		return menu;
	}

	public static bool RunUntilMenu(int maxFrames)
	{
		return EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu", maxFrames);
	}

	/// <summary>
	/// One line of the player's input: "tap &lt;object&gt;", "type &lt;object&gt; &lt;text&gt;" (into its text field),
	/// "slide &lt;object&gt; &lt;x&gt;" (a finger on its 2D collider at viewport x), "swipe &lt;x1&gt; &lt;x2&gt;" (a finger
	/// dragged over the screen from viewport x1 to x2), "tapat &lt;object&gt; &lt;x&gt; &lt;z&gt;" (a click on its 3D
	/// collider at world x, z), "enter &lt;trigger&gt;" (the player's ship crosses a track trigger), "picture &lt;file&gt;"
	/// (what the camera and gallery hand over), "key &lt;key&gt;" (a key pressed and released), "wait &lt;seconds&gt;",
	/// "screen", "server ..." (the server's operator adds data: Server.Set) or "player &lt;data folder&gt;" (another device
	/// starts the game on the same server, to "Menu").
	/// Then frames run until the game waits for the player again. Returns what the player reads, and a link the game opened.
	/// </summary>
	public static string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		Application.lastURL = null;
		switch (words[0])
		{
		case "tap":
			GameObject tapped = GameObject.Find(arg);
			if (tapped == null)
				return "nothing to tap: " + arg;
			foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
				tapped.SendMessage(message);
			UnityEngine.GUI.Press(tapped);
			break;
		case "tapat":
			string[] at3 = arg.Split(' ');
			GameObject board = at3.Length > 2 ? GameObject.Find(string.Join(" ", at3, 0, at3.Length - 2)) : null;
			if (board == null || board.GetComponent<Collider>() == null)
				return "nothing to tap at: " + arg;
			// The mouse moves over the collider at that point for a frame, then clicks there.
			Collider.underMouse = board.GetComponent<Collider>();
			Collider.mousePoint = new Vector3(float.Parse(at3[at3.Length - 2], System.Globalization.CultureInfo.InvariantCulture),
				board.transform.position.y, float.Parse(at3[at3.Length - 1], System.Globalization.CultureInfo.InvariantCulture));
			EngineLoop.Frame();
			Input.SetKey(KeyCode.Mouse0, true);
			EngineLoop.Frame();
			Input.SetKey(KeyCode.Mouse0, false);
			EngineLoop.Frame();
			Collider.underMouse = null;
			break;
		case "picture":
			// The camera sees the picture and the gallery hands it over; on the desktop the gallery's
			// picture is the one set on its decoder (QRGallery's texturePrueba).
			if (!File.Exists(arg))
				return "no picture: " + arg;
			WebCamTexture.ImagePath = AndroidJavaObject.GalleryImagePath = Path.GetFullPath(arg);
			Texture2D picture = new Texture2D(2, 2);
			picture.LoadImage(File.ReadAllBytes(arg));
			foreach (QRGallery gallery in UnityEngine.Object.FindObjectsOfType<QRGallery>())
				gallery.texturePrueba = picture;
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(arg, true, out key))
				return "no key: " + arg;
			Input.SetKey(key, true);
			EngineLoop.Frame();
			Input.SetKey(key, false);
			break;
		case "type":
			int split = arg.Length;
			while (split > 0 && GameObject.Find(arg.Substring(0, split)) == null)
				split = arg.LastIndexOf(' ', split - 1);
			if (split <= 0)
				return "no text field: " + arg;
			UnityEngine.GUI.Type(GameObject.Find(arg.Substring(0, split)), arg.Substring(split).Trim());
			break;
		case "slide":
			int at = arg.LastIndexOf(' ');
			GameObject slider = at > 0 ? GameObject.Find(arg.Substring(0, at)) : null;
			if (slider == null || slider.GetComponent<Collider2D>() == null)
				return "nothing to slide: " + arg;
			float x = float.Parse(arg.Substring(at + 1), System.Globalization.CultureInfo.InvariantCulture);
			Input.touches = new[] { new Touch { position = new Vector2(x * UnityEngine.Screen.width, UnityEngine.Screen.height / 2f), phase = TouchPhase.Moved } };
			Physics2D.underTouch = slider.GetComponent<Collider2D>();
			EngineLoop.Frame();
			Input.touches = new Touch[0];
			Physics2D.underTouch = null;
			break;
		case "enter":
			// No physics world: the host delivers what it would when the player's ship crosses a
			// track trigger: the ship there, OnTriggerEnter on both, a frame, OnTriggerExit on both.
			GameObject trigger = GameObject.Find(arg);
			Racer player = RacerManager.Instance.getRacer(0);
			if (trigger == null || trigger.GetComponent<Collider>() == null || player == null)
				return "no trigger to enter: " + arg;
			GameObject ship = player.getVehicle();
			ship.transform.position = trigger.transform.position;
			ship.transform.rotation = trigger.transform.rotation;
			foreach (string message in new[] { "OnTriggerEnter", "OnTriggerExit" })
			{
				ship.SendMessage(message, trigger.GetComponent<Collider>());
				trigger.SendMessage(message, ship.GetComponent<Collider>());
				EngineLoop.Frame();
			}
			break;
		case "swipe":
			string[] xs = arg.Split(' ');
			float from = float.Parse(xs[0], System.Globalization.CultureInfo.InvariantCulture) * UnityEngine.Screen.width;
			float step = (float.Parse(xs[xs.Length - 1], System.Globalization.CultureInfo.InvariantCulture) * UnityEngine.Screen.width - from) / 10f;
			for (int i = 0; i <= 11; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved;
				Input.touches = new[] { new Touch { position = new Vector2(from + step * Math.Min(i, 10), UnityEngine.Screen.height / 2f), deltaPosition = new Vector2(phase == TouchPhase.Moved ? step : 0f, 0f), phase = phase } };
				EngineLoop.Frame();
			}
			Input.touches = new Touch[0];
			break;
		case "wait":
			EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "screen":
			return Screen();
		case "player":
			StartToMenu(Path.GetFullPath(arg), Server);
			break;
		case "server":
			return Server.Set(arg);
		case "":
			return "";
		default:
			return "unknown command: " + words[0] + " (tap, type, slide, swipe, tapat, enter, picture, key, wait, screen, server, player)";
		}
		Settle();
		UnityEngine.GUI.Press(null);
		return (Application.lastURL != null ? "opened: " + Application.lastURL + "\n" : "") + State();
	}

	/// <summary>Frames until no request or scene change is pending for a second of game time (at most a minute).</summary>
	public static void Settle()
	{
		int idle = 0;
		for (int i = 0; i < 3600 && idle < 60; i++)
		{
			EngineLoop.Frame();
			idle = EngineLoop.Busy ? 0 : idle + 1;
		}
	}

	/// <summary>Each active TextMesh of the scene and each label drawn on the screen (OnGUI), with its object's path and text.</summary>
	public static string Screen()
	{
		StringBuilder text = new StringBuilder();
		foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			text.AppendLine(PathOf(mesh.transform) + ": " + mesh.text);
		foreach (var label in UnityEngine.GUI.labels)
			if (label.Key)
				text.AppendLine(PathOf(label.Key.transform) + ": " + label.Value);
		return text.ToString() + State();
	}

	static string PathOf(Transform transform)
	{
		string path = transform.name;
		for (Transform t = transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	public static string State()
	{
		PlayerInfoClass player = UserInfoManager.Instance.GetPlayerInfo();
		return "[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "] " + player.name
			+ ": kohins " + player.kohins + ", tokens " + player.tokens + ", energy " + player.energy;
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
