using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Persistent singleton that changes scenes and keeps the scenes to go back to, starts and leaves
/// races, saves the profile when a setter asks for it, and holds the platform's social and cloud
/// services. Not Unity's SceneManager: GetActiveScene and LoadScene forward to Unity's for the
/// scripts that mean that one.
/// </summary>
public class SceneManager : MonoBehaviour {

	private static SceneManager _instance;

	/// <summary>
	/// Set by any setter that changed the profile; LateUpdate writes the profile once and clears it.
	/// </summary>
	public bool bSavingAvaliable = false;
	public SocialPlay socialPlay;
	public GameProgressTool gameProgressTool;
	/// <summary>
	/// Pop-ups open now that the back key closes, the newest last.
	/// </summary>
	public List<ClosePopUpWithBack> popUpsToClose = new List<ClosePopUpWithBack>();
	/// <summary>
	/// True while a share waits for its frame to end; the share buttons ignore presses meanwhile.
	/// </summary>
	public bool isProcessing = false;
	/// <summary>
	/// Set when the first tutorial race ends; leaving that race saves the tutorial as done.
	/// </summary>
	public bool tutorialended = false;
	/// <summary>
	/// The campaign level of the last race left, for the map's medal animation.
	/// </summary>
	public string uniqueLevelID = string.Empty;

	private const string SHARE_URL = "http://studio.example/direct_cosmic.php";

	/// <summary>
	/// Scenes never gone back to: the start scenes, the race, the screen after it, the editor (left
	/// through its save menu) and the QR scanners (left once a code is read).
	/// </summary>
	private static readonly string[] scenesNotKept = { "ExternalToInternal", "Dalremex", "RacingGame", "MenuUnlock", "Editor", "QRScene", "QRGallery" };

	private List<string> backStack = new List<string>();
	private bool restrictions = false;
	private bool dalremexEditor = false;
	private bool completedLevel = false;
	private int prevRank = -1;

	public static SceneManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public string PERSISTENT_DATA_PATH
	{
		get
		{
			// Mobile builds keep their files in the app's own folder; the desktop keeps them in
			// the XML folder beside the game data, where its save and load branches look.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				return Application.persistentDataPath;
			return Application.dataPath + "/XML";
		}
	}

	void Awake()
	{
		_instance = GetComponent<SceneManager>();
		DontDestroyOnLoad(this);

		// Made here, as the profile load already asks it for the player's name.
		if (Application.platform == RuntimePlatform.Android)
			socialPlay = new GooglePlaySocial();
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			socialPlay = new GameCenterSocial();
		else
			socialPlay = new SocialPlay();
	}

	void Start()
	{
		gameProgressTool = GetComponent<GameProgressTool>();

		// Mobile players are signed in at start, on Android unless they signed out or failed last
		// time (StartSocialPlayAndroid 2).
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			(Application.platform == RuntimePlatform.Android && PlayerPrefs.GetInt("StartSocialPlayAndroid", 0) != 2))
		{
			socialPlay.StartSocialPlay();
		}
	}

	void Update()
	{
		// The device back key arrives as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			backSceneFunction();
		}
	}

	void LateUpdate()
	{
		if (bSavingAvaliable)
		{
			bSavingAvaliable = false;
			UserInfoManager.Instance.CreateXML();
		}
	}

	// Unity's scene calls, for the scripts that name SceneManager but mean Unity's.
	public static UnityEngine.SceneManagement.Scene GetActiveScene()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
	}

	public static void LoadScene(string sceneName)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Loads a scene and remembers the current one to come back to. The main menu forgets all,
	/// and going to a scene already remembered forgets it and the ones after it.
	/// </summary>
	public void changeScene(string scene)
	{
		string current = GetActiveScene().name;
		int index = backStack.IndexOf(scene);

		if (scene == "Menu")
			backStack.Clear();
		else if (index >= 0)
			backStack.RemoveRange(index, backStack.Count - index);
		else if (current != string.Empty && current != scene && System.Array.IndexOf(scenesNotKept, current) < 0)
			backStack.Add(current);

		loadScene(scene);
	}

	/// <summary>
	/// In a race, back pauses it. Elsewhere it loads the scene remembered last, if any.
	/// </summary>
	public void backScene()
	{
		if (GetActiveScene().name == "RacingGame")
		{
			pauseRace();
		}
		else if (backStack.Count > 0)
		{
			string previous = backStack[backStack.Count - 1];
			backStack.RemoveAt(backStack.Count - 1);
			loadScene(previous);
		}
	}

	/// <summary>
	/// The back key: closes the newest open pop-up first, otherwise goes back.
	/// </summary>
	public void backSceneFunction()
	{
		if (popUpsToClose.Count > 0)
		{
			popUpsToClose[popUpsToClose.Count - 1].ClosePopUp();
		}
		else
		{
			backScene();
		}
	}

	/// <summary>
	/// Reloads the active scene, so every text is set again (after a language switch).
	/// </summary>
	public void restartScene()
	{
		LoadScene(GetActiveScene().name);
	}

	/// <summary>
	/// Starts the race of the mode set: a tournament race asks the server for its circuit and
	/// rivals first, a league match is created on the server first, a level, daily challenge or
	/// circuit slot race starts at once. False when no mode is set.
	/// </summary>
	public bool StartGameScene()
	{
		completedLevel = false;

		if (LevelsManager.Instance.b && LevelsManager.Instance.getLevelSelected() is TournamentMatchLevel)
		{
			WeekendTournamentManager wtm = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
			wtm.StartCoroutine(wtm.ParticipateInTournament());
		}
		else if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
		{
			StartCoroutine(OnlineSlotManager.Instance.CreateMatch());
		}
		else if (LevelsManager.Instance.b || CircuitSlotManager.Instance.b || OnlineSlotManager.Instance.b)
		{
			changeScene("RacingGame");
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Starts the race again: a league match through the league, any other race by loading it
	/// anew. t is the menu the restart came from; b (true from the pause menu's confirmation)
	/// asks for nothing more, as a paused race is undone either way.
	/// </summary>
	public void RestartGame(Transform t = null, bool b = false)
	{
		if (t != null)
		{
			t.gameObject.SetActive(false);
		}

		if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
		{
			OnlineSlotManager.Instance.RestartMatch();
		}
		else
		{
			endPause();
			changeScene("RacingGame");
		}
	}

	/// <summary>
	/// Leaves the race for the ship selection, to start it again with another ship.
	/// </summary>
	public void RestartGameNaveSelec()
	{
		endPause();
		changeScene("Menu Naves");
	}

	/// <summary>
	/// Leaves the race: a tournament race for the tournament, a circuit slot race for the slot,
	/// any other (level, daily challenge, league) for the screen after the race, where the
	/// progression goes on.
	/// </summary>
	public void exitRace()
	{
		endPause();

		if (tutorialended)
		{
			tutorialended = false;
			bSavingAvaliable = true;
		}

		Level level = LevelsManager.Instance.getLevelSelected();

		if (LevelsManager.Instance.b && level is TournamentMatchLevel)
		{
			changeScene("WeekendTournamentScene");
		}
		else if (CircuitSlotManager.Instance.b)
		{
			changeScene("SlotView");
		}
		else
		{
			if (LevelsManager.Instance.b && !(level is LevelDailyChallenge))
			{
				uniqueLevelID = level.getUniqueName();
				completedLevel = GameRulesManager.Instance.rules.isGameEnded();
			}
			changeScene("MenuUnlock");
		}
	}

	public void setRestrictions(bool b)
	{
		restrictions = b;
	}

	/// <summary>
	/// True for player circuits (slots, league), false for the game's own levels.
	/// </summary>
	public bool WithRestrictions()
	{
		return restrictions;
	}

	public void SetDalremexEditor(bool b)
	{
		dalremexEditor = b;
	}

	public bool isDalremexEditor()
	{
		return dalremexEditor;
	}

	/// <summary>
	/// True from leaving a finished level race until the map is left or the next race starts.
	/// </summary>
	public bool isCompletedLevel()
	{
		return completedLevel;
	}

	public void setPrevRank(int r)
	{
		prevRank = r;
	}

	/// <summary>
	/// The selected level's rank before its race, -1 for none.
	/// </summary>
	public int getPrevRank()
	{
		return prevRank;
	}

	public void Share()
	{
		StartCoroutine(ShareURL(SHARE_URL));
	}

	/// <summary>
	/// Writes the QR view to a picture in the CosmicChallenge folder and shares that picture: the
	/// code on its left half, the circuit's info window (no text drawn here) on its right half,
	/// where the gallery's reader expects them.
	/// </summary>
	public void ShareQR()
	{
		QRCreator qr = FindObjectOfType<QRCreator>();
		string folder = PERSISTENT_DATA_PATH + "/CosmicChallenge/";
		Directory.CreateDirectory(folder);
		Texture2D view = new Texture2D(qr.newQR.width * 2, qr.newQR.height);
		Color[] pixels = view.GetPixels();
		for (int i = 0; i < pixels.Length; i++)
		{
			int x = i % view.width;
			pixels[i] = x < qr.newQR.width ? qr.newQR.GetPixel(x, i / view.width) : Color.white;
		}
		view.SetPixels(pixels);
		File.WriteAllBytes(folder + qr.finalName + ".png", view.EncodeToPNG());

		socialPlay.UpdateAchievementProgress(socialPlay._QRSHARE_1, 100);
		StartCoroutine(ShareURL("file://" + folder + qr.finalName + ".png"));
	}

	IEnumerator ShareURL(string url)
	{
		isProcessing = true;
		yield return new WaitForEndOfFrame();
		Application.OpenURL(url);
		isProcessing = false;
	}

	/// <summary>
	/// Pauses a race that runs: stops time, mutes it and shows the pause menu.
	/// </summary>
	void pauseRace()
	{
		if (!GameRulesManager.Instance.rules.isGameEnded() && Time.timeScale != 0)
		{
			Time.timeScale = 0;
			AudioManager.Instance.GetComponent<OptionsVolume>().mute();
			GameObject.Find("HUD").transform.FindChild("PauseMenu").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Undoes a pause (time stopped and sound muted) before leaving the race.
	/// </summary>
	void endPause()
	{
		if (Time.timeScale == 0)
		{
			Time.timeScale = 1;
			AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
		}
	}

	void loadScene(string scene)
	{
		// Leaving the map ends the medal animation of the level just played.
		if (GetActiveScene().name == "Menu")
		{
			completedLevel = false;
		}
		if (scene == "RacingGame" && LevelsManager.Instance.isATournamentMatch())
		{
			StartCoroutine(LoadTournamentRace());
			return;
		}
		// A circuit built in the scene left goes with it (its start piece is that scene's); the
		// next scene builds its own.
		StartCoroutine(ClearCircuit(TracksManager.Instance));
		LoadScene(scene);
	}

	/// <summary>
	/// A tournament race loads behind the versus screen: the player's ship, then each rival as its
	/// ghost arrives from the server, which the race needs when it starts.
	/// </summary>
	IEnumerator LoadTournamentRace()
	{
		GameObject screen = Instantiate(Resources.Load("LoadingScreens/LoadingScreenWeekly")) as GameObject;
		LoadingScreenWeekly weekly = screen.GetComponent<LoadingScreenWeekly>();
		TournamentMatchLevel match = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetMatch();
		yield return StartCoroutine(weekly.StartInstantiateNaves(match.rivals.Count > 2));
		while (weekly.bLoading)
		{
			yield return null;
		}
		weekly.Finish();
		StartCoroutine(ClearCircuit(TracksManager.Instance));
		LoadScene("RacingGame");
	}

	/// <summary>
	/// At the end of the frame, once the scene that built the circuit (and its ships, which still
	/// look up its triggers) has run its last frame, before the next scene loads.
	/// </summary>
	IEnumerator ClearCircuit(TracksManager tracks)
	{
		yield return new WaitForEndOfFrame();
		tracks.clearCircuitTracks();
	}
}
