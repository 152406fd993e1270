/*
 * Runs the shared flow of a race for one to four local players and is the base that mode-specific
 * rules override. Awake reads the player count, makes one HUD per player, fills each pause menu
 * for whichever of the circuit, level or online mode flags is set, and caches each HUD's message
 * TextMesh. Start must follow, because it splits the screen into per-player world and GUI cameras
 * and binds HUD i to GUI camera i. During and after the race, subclasses override the empty
 * virtual hooks and reward methods, while the base shows timed messages, eliminates racers, hands
 * human vehicles to the AI at the finish and opens finish menus. HUDList, messageList and the
 * camera lists are all indexed by racer ID, and the gameStart, gameEnd, win and perfectRace flags
 * are shared with subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses supply the per-mode rules, so a change to a virtual signature here affects every
/// override.
/// </summary>
public class GameRules : MonoBehaviour {
	public CameraControllerConfiguration camConConf;
	public GameRulesData GRData;
	public GameObject HUD;
	public GameObject countDown;	

	/// <summary>
	/// One HUD instance per player, filled in Awake; index i belongs to racer i and to GUI camera
	/// i.
	/// </summary>
	protected List<GameObject> HUDList = new List<GameObject>(); 
	protected List<GameObject> countDownList = new List<GameObject>(); 
	/// <summary>
	/// The TextMesh three levels below each HUD's "Message" child; ShowMessage picks the entry by
	/// racer ID.
	/// </summary>
	protected List<TextMesh> messageList = new List<TextMesh>();
	protected bool gameStart = false;
	protected bool gameEnd = false;
	protected bool win = false;
	/// <summary>
	/// The reward methods here only ever clear this, each time they find a missed bonus, so it
	/// stays true only if it was true beforehand and no checked bonus was missed.
	/// </summary>
	protected bool perfectRace = false;
	/// <summary>
	/// Normalized viewport rects (x, y, width, height) with the origin at bottom-left, so entry 0
	/// at y 0.5 is the top half and entry 1 is the bottom half.
	/// </summary>
	private Rect[] twoPlayers = new Rect[] { 
		new Rect(0f,0.5f,1f,0.5f),
		new Rect(0f,0f,1f,0.5f)
	}; 
	/// <summary>
	/// Same halves as twoPlayers but only the middle half of the width (x 0.25 to 0.75), so each
	/// two-player GUI camera is narrower than its world camera.
	/// </summary>
	private Rect[] twoPlayersGUI = new Rect[]{
		new Rect(0.25f,0.5f,0.5f,0.5f),
		new Rect(0.25f,0f,0.5f,0.5f)
	};

	/// <summary>
	/// Quarters in the order top-left, top-right, bottom-left, bottom-right; entry i is used for
	/// racer i.
	/// </summary>
	private Rect[] fourPlayers =new Rect[]{
		new Rect (0f, 0.5f, 0.5f, 0.5f),
		new Rect (0.5f, 0.5f, 0.5f, 0.5f),
		new Rect (0f, 0f, 0.5f, 0.5f),
		new Rect (0.5f, 0f, 0.5f, 0.5f)
	};

	/// <summary>
	/// Both camera lists are filled in racer order by InstantiateCameras; the finish-menu
	/// coroutines loop over playersGUICameras.Count.
	/// </summary>
	public List<Camera> playersGUICameras = new List<Camera>();
	public List<Camera> playersCameras = new List<Camera>();

	public bool isWinner() {
		return win;
	}

	public virtual void Awake () {
		// numPlayers must be set first, because RacerManager and the HUD loop below both depend on
		// it.
		GRData.numPlayers = NaveSelectionManager.Instance.getNumPlayers ();
		RacerManager.Instance.setNumRacers (GRData.numPlayers);
		// The field is overwritten with the spawned instance, so afterwards it refers to the scene
		// copy, not the prefab.
		countDown = (GameObject)Instantiate (countDown);

		// Read once before the loop; only the level-mode branch uses it.
		Level level = LevelsManager.Instance.getLevelSelected();
		for (int i = 0; i < GRData.numPlayers; i++) {
			HUDList.Add (Instantiate (HUD) as GameObject);
			// Every HUD copy gets the same name, dropping the clone suffix Instantiate adds.
			this.HUDList [i].name = "HUD";

			// These two lookups are kept because the online branch and the final Environment write
			// reuse them; the other branches walk the path again.
			Transform pauseMenu = this.HUDList [i].transform.FindChild ("PauseMenu");
			Transform pauseMenuQuad = pauseMenu.FindChild ("PauseMenuQuad");
			// Stays empty unless one of the three mode branches sets it, and the empty string is
			// then written to Environment.
			string textPauseMenu = string.Empty;
			// In the editor scene no pause-menu text is set.
			if (!SceneManager.Instance.isDalremexEditor ()) {
				// Circuit mode: the circuit and creator names are uppercased and joined name-first
				// with a line break. Both picture components on the photo mark are disabled before
				// it is shown, and its text is set to the creator name.
				if (CircuitSlotManager.Instance.startCircuitSelectMode && !LevelsManager.Instance.startLevelMode && !OnlineSlotManager.Instance.startOnlineMode) {
					string circuitAuthorName = CircuitSlotManager.Instance.getCircuitSlot (-1).getCreatorName ();
					circuitAuthorName = circuitAuthorName.ToUpper ();
					string circuitName = CircuitSlotManager.Instance.getCircuitSlot (-1).getCircuitName ();
					circuitName = circuitName.ToUpper ();
					textPauseMenu = circuitName + "\n" + circuitAuthorName;
					Transform photomark = HUDList [i].transform.FindChild ("PauseMenu").FindChild ("PhotoMark");
					photomark.GetComponent<FacebookPic> ().enabled = false;
					photomark.GetComponent<PauseMenuPictureOnline> ().enabled = false;
					photomark.gameObject.SetActive (true);
					HUDList [i].transform.FindChild ("PauseMenu").FindChild ("LineIzq").gameObject.SetActive (true);

					// Hidden without a null check here, unlike the level branch, so circuit-mode
					// HUDs must contain Environment.
					HUDList [i].transform.FindChild ("PauseMenu").FindChild ("PauseMenuQuad").FindChild ("Environment").gameObject.SetActive (false);
					((photomark.FindChild ("PhotoMarkQuad").GetChild (0))).GetComponent<TextMesh> ().text = circuitAuthorName.ToUpper ();
					((HUDList [i].transform.FindChild ("PauseMenu").FindChild ("LineIzq").GetChild (0).GetChild (0))).GetComponent<TextMesh> ().text = (LanguageManager.Instance.getText (408) + ": " + circuitName.ToUpper ());
				} else if (!CircuitSlotManager.Instance.startCircuitSelectMode && LevelsManager.Instance.startLevelMode && !OnlineSlotManager.Instance.startOnlineMode) {
					// Level mode: for sector 2 and level id 5 the pause text is the localized area
					// label followed by "   2  -  5".
					string areaText = LanguageManager.Instance.getText (82) + "   " + level.getSectorID ();
					string levelText = level.getId ().ToString ();
					textPauseMenu = areaText + "  -  " + levelText;
					Transform photomark = HUDList [i].transform.FindChild ("PauseMenu").FindChild ("PhotoMark");
					photomark.GetComponent<FacebookPic> ().enabled = false;
					photomark.GetComponent<PauseMenuPictureOnline> ().enabled = false;
					photomark.gameObject.SetActive (true);
					HUDList [i].transform.FindChild ("PauseMenu").FindChild ("LineIzq").gameObject.SetActive (true);

					Transform environment = HUDList [i].transform.FindChild ("PauseMenu").FindChild ("PauseMenuQuad").FindChild ("Environment");
					// Environment is optional in level mode and is hidden only when present.
					if (environment) {
						environment.gameObject.SetActive (false);
					}

					// The level subtype picks the LineIzq text: daily challenges get a fixed
					// localized text, tournament matches keep the existing text and switch
					// FacebookPic back on with player set, and any other level repeats area,
					// sector and level id.
					if (LevelsManager.Instance.levelSelected is LevelDailyChallenge) { 
						((HUDList [i].transform.FindChild ("PauseMenu").FindChild ("LineIzq").GetChild (0).GetChild (0))).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (469).ToUpper ();

					} else if (LevelsManager.Instance.levelSelected is TournamentMatchLevel) {
						//Set the GetComponent active
						photomark.GetComponent<FacebookPic> ().enabled = true;
						// This must come after the photo mark setup above, which disabled
						// FacebookPic for every level type.
						photomark.GetComponent<FacebookPic> ().player = true;
					} else {
						((HUDList [i].transform.FindChild ("PauseMenu").FindChild ("LineIzq").GetChild (0).GetChild (0))).GetComponent<TextMesh> ().text = (LanguageManager.Instance.getText (82) + " : " + level.getSectorID () + "  -  " + levelText);
					}


					// Runs for every level subtype, so the photo mark always shows the player's
					// name in level mode.
					photomark.FindChild ("PhotoMarkQuad").GetChild (0).GetComponent<TextMesh> ().text = UserInfoManager.Instance.GetPlayerName ().ToUpper ();
				} else if (!CircuitSlotManager.Instance.startCircuitSelectMode && !LevelsManager.Instance.startLevelMode && OnlineSlotManager.Instance.startOnlineMode) {
					string circuitAuthorName = OnlineSlotManager.Instance.getCircuitSlot (-1).getCreatorName ();
					circuitAuthorName = circuitAuthorName.ToUpper ();
					string circuitName = OnlineSlotManager.Instance.getCircuitSlot (-1).getCircuitName ();
					circuitName = circuitName.ToUpper ();
					textPauseMenu = circuitName + "\n" + circuitAuthorName;

					this.HUDList [i].transform.FindChild ("PauseMenu").FindChild ("Exit").GetChild (0).GetChild (0).GetComponent<TextSelector> ().enabled = false;
					this.HUDList [i].transform.FindChild ("PauseMenu").FindChild ("Exit").GetChild (0).GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (427);

					//Not Activate if is not match
					if (OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {
						pauseMenuQuad.FindChild ("Environment").gameObject.SetActive (false);
						Transform photomark = pauseMenu.FindChild ("PhotoMark");
						photomark.gameObject.SetActive (true);

						// The match view titles LineIzq from onlineCircuit.circuitname, not from
						// the slot name used for the pause text.
						string titlename = OnlineSlotManager.Instance.onlineCircuit.circuitname;
						Transform lastMirror = pauseMenu.FindChild ("LineIzq");
						lastMirror.gameObject.SetActive (true);
						(((lastMirror.GetChild (0).GetChild (0))).GetComponent<TextMesh> ()).text = LanguageManager.Instance.getText (408) + ": " + titlename.ToUpper ();
					}
				} else {
					// Reached when none or more than one of the three mode flags is set; the pause
					// text then stays empty.
					Debug.LogError ("CUIDADOO!!");
				}


				// Written for every mode outside the editor scene, even where a branch above has
				// already hidden Environment.
				Transform environmentText = pauseMenuQuad.FindChild ("Environment");
				if (environmentText) {
					environmentText.GetComponent<TextMesh> ().text = textPauseMenu;
				}
			}
			// Cached for every player, editor scene included, so messageList index i always
			// matches HUD i.
			messageList.Add (((this.HUDList [i].transform.FindChild ("Message").GetChild (0).GetChild (0)).GetComponent<TextMesh> ()));
		}
			
		// Every finish menu starts with the Restart arrows highlighted.
		selectRestartArrows ();
	
	}

	protected virtual void Start () {
		// Called from Start rather than Awake: it needs HUDList from Awake and a vehicle for each
		// racer from RacerManager.
		InstantiateCameras ();
	}
		
	/// <summary>
	/// Splits the screen per player. One player gets the full screen. Two players stack
	/// horizontally: the top half for racer 0, the bottom half for racer 1. With more than two, one
	/// quarter rect is used per player, so the clone loop runs to index numPlayers - 1.
	/// </summary>
	private void InstantiateCameras() {
		if (GRData.numPlayers > 1) {
			if (GRData.numPlayers == 2) {
				// The scene's main camera is reused as Camera1 and then cloned, so clones copy its
				// CameraPlayer and other components.
				Camera newCamera = Camera.main;
				newCamera.name = "Camera1";
				newCamera.rect = twoPlayers [0]; 
				newCamera.GetComponent<CameraPlayer> ().target = RacerManager.Instance.getRacer (0).getVehicle().transform;
				playersCameras.Add (newCamera);

				// Requires an active object named "GUI Camera" in the scene; GameObject.Find only
				// finds active objects.
				Camera newCameraGUI = GameObject.Find ("GUI Camera").GetComponent<Camera> ();
				newCameraGUI.rect = twoPlayersGUI [0]; 
				playersGUICameras.Add (newCameraGUI);

				newCamera = Instantiate (newCamera) as Camera;
				newCamera.name = "Camera2";
				newCamera.rect = twoPlayers [1];
				newCamera.GetComponent<CameraPlayer> ().target = RacerManager.Instance.getRacer (1).getVehicle().transform;

				// The clone's AudioListener is destroyed so the scene keeps a single listener, on
				// Camera1.
				Destroy (newCamera.GetComponent<AudioListener> ());

				playersCameras.Add (newCamera);

				newCameraGUI = Instantiate (newCameraGUI) as Camera;
				// The clone is moved 5000 units up so its view is apart from the first GUI
				// camera's.
				newCameraGUI.transform.position += new Vector3 (0, 5000, 0);
				newCameraGUI.name = "GUI Camera2";
				newCameraGUI.rect = this.twoPlayersGUI [1];

				// DontDestroy is removed from the clone, so only the original GUI camera keeps it.
				Destroy (newCameraGUI.GetComponent<DontDestroy> ());

				playersGUICameras.Add (newCameraGUI);

			} else if (GRData.numPlayers > 2) {
				Camera newCamera = Camera.main;
				newCamera.name = "Camera1";
				newCamera.rect = fourPlayers [0]; 
				newCamera.GetComponent<CameraPlayer> ().target = RacerManager.Instance.getRacer (0).getVehicle().transform;
				playersCameras.Add (newCamera);

				Camera newCameraGUI = GameObject.Find ("GUI Camera").GetComponent<Camera> ();
				// With three or four players the GUI camera uses the same quarter as the world
				// camera, unlike the narrower two-player GUI rects.
				newCameraGUI.rect = fourPlayers [0]; 

				playersGUICameras.Add (newCameraGUI);

				// With three players only quarters 0 to 2 are used and the bottom-right quarter
				// gets no camera.
				for (int i=1; i<GRData.numPlayers; i++) {
					Camera cameraClone = Instantiate (newCamera) as Camera;
					cameraClone.name = "Camera" + (i + 1);
					cameraClone.rect = fourPlayers [i];
					cameraClone.GetComponent<CameraPlayer> ().target = RacerManager.Instance.getRacer (i).getVehicle().transform;

					Destroy (cameraClone.GetComponent<AudioListener> ());

					playersCameras.Add (cameraClone);

					Camera cameraGUIClone = Instantiate (newCameraGUI) as Camera;
					// Offsets grow with i: with four players the GUI cameras sit at +0, +5000,
					// +10000 and +15000 on y.
					cameraGUIClone.transform.position += new Vector3 (0, 5000 * i, 0);
					cameraGUIClone.name = "GUI Camera" + (i + 1);
					cameraGUIClone.rect = fourPlayers [i];
					Destroy (cameraGUIClone.GetComponent<DontDestroy> ());

					playersGUICameras.Add (cameraGUIClone);
				}
			}
		} else {
			Camera newCamera = Camera.main;
			newCamera.name = "Camera1";
			// Full-screen viewport for a single player.
			newCamera.rect = new Rect (new Rect (0f, 0f, 1f, 1f)); 
			newCamera.GetComponent<CameraPlayer> ().target = RacerManager.Instance.getRacer (0).getVehicle().transform;

			playersCameras.Add (newCamera);

			Camera newCameraGUI = GameObject.Find ("GUI Camera").GetComponent<Camera> ();
			newCameraGUI.rect = new Rect (0f, 0f, 1f, 1f);
			playersGUICameras.Add (newCameraGUI);
		}

        // HUD i is bound to GUI camera i, so HUDList must hold at least as many entries as
        // playersGUICameras. Awake creates one HUD per player and one GUI camera is made per
        // player, which keeps the counts equal.
        for (int i = 0; i < playersGUICameras.Count; i++) {
            Camera cam = playersGUICameras[i];
            HUDList[i].GetComponent<GUICamUsed>().SetCamera(cam);
        }
	}

	//Information about the next checkpoint
	public virtual void WrongDirection(Racer r){
		// interrupt is false, so this does not replace a message already on screen; it shows at
		// once for 2 seconds.
		StartCoroutine( ShowMessage (LanguageManager.Instance.getText (180), 0f, 2f, r, false)); 
	}
	
	public virtual void SkippedCheckpoint(Racer r){
		// Same non-interrupting 2-second message as WrongDirection, with a different text.
		StartCoroutine(ShowMessage(LanguageManager.Instance.getText(380), 0f, 2f, r, false)); 
	}

	public virtual void StartGame() {
		gameStart = true;

		// Racers are only enabled here, so nothing drives before StartGame is called.
		RacerManager.Instance.enableRacers (true);
	}

	public virtual void EndGame(int timeMenu =8, bool finished = false) {
		// Only a finished race hands human vehicles to the AI; gameEnd is set and the main camera
		// leaves first-person view in either case.
		if (finished) {
			EndGameValues();
		}

		gameEnd = true;

		CameraPlayer r = Camera.main.GetComponent<CameraPlayer> ();
		r.firstPerson = false;
	}

	public virtual void Eliminate() {
		// Only marks the game as ended; subclasses add any further handling.
		gameEnd = true;
	}

	/// <summary>
	/// Empty hooks for subclasses; the base race takes no action on these events.
	/// </summary>
	public virtual void InvalidateLap(Racer r) {
	}

	public virtual void LateUpdate() {
	}

	public virtual void MetaPass(Racer r) {
	}

	public virtual void CheckpointPass(Racer r, bool meta=false) {
	}

	public virtual void TimeCheckpointPassed(Racer r) {
	}

	public virtual void Respawn() {

	}

	public IEnumerator EliminateRacer(Racer r) {
		// The vehicle and racer are flagged at once, so rules that check elimination see it
		// immediately, before the despawn effect.
		GameObject vehicle = r.getVehicle ();
		vehicle.GetComponent<IAController>().death = true;
		r.setEliminated (true);

		// Timeline: despawn effect after 2 seconds (with sound only for racer ID 0), punishments
		// and turbo reset, then the vehicle is deactivated after 2 more, about 4 seconds in all.
		// It must be run with StartCoroutine.
		yield return new WaitForSeconds (2f);
		vehicle.GetComponent<RespawnFX>().DesRespawn();
		if (r.getID () == 0)
			AudioManager.Instance.playFX(AudioManager.EventsType.DesRespawn);
		vehicle.GetComponent<CarSimpleController> ().restarPunishmentTurboAndOthers ();
		yield return new WaitForSeconds (2f);
		vehicle.SetActive(false);

		yield return null;
	}

	protected void EndGameValues() {
		// Requires an active "TouchPads" object, since GameObject.Find does not return inactive
		// ones.
		GameObject.Find("TouchPads").SetActive(false);

		for (int i = 0; i < GRData.numPlayers; i++) {
			// Only racers still driven by a human are touched; each gets a random camera setup of
			// 0 or 1 (Random.Range with int bounds excludes the upper one) and is then switched to
			// AI driving.
			if (!RacerManager.Instance.getRacer(i).getVehicle().GetComponent<CarSimpleController>().ia) {
				CameraController cc = RacerManager.Instance.getRacer(i).getVehicle().GetComponent<CameraController>();
				CameraControllerConfiguration.setCameraControllerConfiguration(cc, UnityEngine.Random.Range(0, 2));
				StartCoroutine(ChangeCameraRandom(cc));

				Racer r = RacerManager.Instance.getRacer(i);
				r.getVehicle().GetComponent<CarSimpleController>().ia = true;
				r.getVehicle().GetComponent<IAController>().enabled = true;
				r.setIA(true);
				r.getVehicle().GetComponent<IAController>().direction = true;
			}
		}
	}
	
	private IEnumerator ChangeCameraRandom(CameraController cc) {
		// Every 5 seconds picks setup 0 or 1 again and starts itself anew; the chain ends only
		// when its coroutines are stopped or this object is destroyed or deactivated.
		yield return new WaitForSeconds(5f);
		CameraControllerConfiguration.setCameraControllerConfiguration(cc, UnityEngine.Random.Range(0, 2));
		StartCoroutine (ChangeCameraRandom (cc));
	}

	protected IEnumerator ReturnMenu(int menuTime) {
		// After menuTime seconds, for each GUI camera index i, HUD i's finish menu is shown,
		// GetRewards runs for racer i and HUD i's Left and Right panels are hidden.
		yield return new WaitForSeconds (menuTime);
		for (int i =0; i < playersGUICameras.Count; i++) {
			Camera guicamara = playersGUICameras [i];
			Transform finishMenu = this.HUDList [i].transform.FindChild ("FinishMenu").transform;
			finishMenu.gameObject.SetActive (true);
			GetRewards (RacerManager.Instance.getRacer (i), finishMenu);
			HideHUD (i);
		}
	}

	public IEnumerator ReturnMenuWeeklyTournament(int menuTime, bool newTime) {
		yield return new WaitForSeconds (menuTime);
		for (int i =0; i < playersGUICameras.Count; i++) {
			Camera guicamara = playersGUICameras [i]; 
			// One tournament finish menu is loaded per GUI camera, but GetRewardsWeekendTournament
			// always reads racer 0.
			GameObject GUIRewardsTournament = Instantiate(Resources.Load("WeekendTournament/TournamentFinishMenu")) as GameObject;
			GUIRewardsTournament.GetComponent<WeekendTournamentFinishRace>().SetNormalState(newTime);
			GUIRewardsTournament.SetActive(true);
			GetRewardsWeekendTournament( GUIRewardsTournament.transform, newTime);
			HideHUD (i);
		}
	}

	protected IEnumerator ReturnMenuDailyChallenge(int menuTime) {
		yield return new WaitForSeconds (menuTime);
		for (int i =0; i < playersGUICameras.Count; i++) {
			Camera guicamara = playersGUICameras [i];
			// Every copy gets the same result from the shared win flag, not a per-racer result.
			GameObject GUIRewardsDaily = Instantiate(Resources.Load("DailyChallenge/FinishEvent")) as GameObject;
			int rank = RacerManager.Instance.getRacer(i).getRank();
			bool _win = isWinner();
			GetRewardsDailyChallenge(_win, GUIRewardsDaily.transform);
			HideHUD (i);
		}
	}


	private void HideHUD(int id) {
		// Only the Left and Right panels are hidden; the rest of the HUD, including the finish
		// menu, stays visible.
		this.HUDList [id].transform.FindChild ("Left").gameObject.SetActive (false);
		this.HUDList [id].transform.FindChild ("Right").gameObject.SetActive (false);
	}

	public IEnumerator ShowMedal(GameObject medal, float time) {
		// Delays showing a medal by time seconds; it must be run with StartCoroutine.
		yield return new WaitForSeconds (time);
		medal.SetActive (true);
	}

	public bool isGameEnded() {
		return this.gameEnd;
	}

	public bool isGameStart() {
		return this.gameStart;
	}

	public IEnumerator ShowMessage(string msg, float timeToWait, float timeToEnd, Racer racerPlayer, bool interrupt = true) {
		yield return new WaitForSeconds (timeToWait);
		// The racer ID indexes messageList, so IDs must lie between 0 and numPlayers - 1.
		TextMesh tmesh = messageList [racerPlayer.getID()];

        // Not Interrupt = not overpass the message
		if (interrupt) {
            // The panel is the TextMesh's grandparent; turning it off and on restarts its disable
            // and enable handling even when a message is already showing, before the timer is
            // reset.
            tmesh.transform.parent.parent.gameObject.SetActive (false); 
			tmesh.transform.parent.parent.gameObject.SetActive (true);
			tmesh.transform.parent.parent.GetComponent<TimerAlive> ().setTimer (timeToEnd);
            tmesh.text = msg;
		} else if (!tmesh.transform.parent.parent.gameObject.activeSelf) {
			tmesh.transform.parent.parent.gameObject.SetActive (true);
			tmesh.transform.parent.parent.GetComponent<TimerAlive> ().setTimer (timeToEnd);
            tmesh.text = msg;
        }
	}

	public void SaveRecordTimeXML(float time) {
		// Local circuits and the uploading view of an online circuit get the best time stored and
		// the slot written to XML; other online views only update the slot in memory, and level
		// mode stores nothing.
		if (CircuitSlotManager.Instance.startCircuitSelectMode || (OnlineSlotManager.Instance.startOnlineMode && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit)) {
			CircuitSlot cs;
			// When both flags are set, the online flag decides which manager's slot is used.
			if (!OnlineSlotManager.Instance.startOnlineMode) {
				cs = CircuitSlotManager.Instance.getCircuitSlot (-1);
			} else {
				cs = OnlineSlotManager.Instance.getCircuitSlot (-1);
			}

			cs.addBestTime (time);
			CircuitSlotManager.Instance.CreateXMLCircuitSlot (cs);
		} else if (OnlineSlotManager.Instance.startOnlineMode) {
			CircuitSlot cs = OnlineSlotManager.Instance.getCircuitSlot (-1);
			cs.addBestTime (time);
		}
	}

	public void SaveRecordTime(float time) {
		// Same slot choice as SaveRecordTimeXML, but the slot is never written to XML.
		if (CircuitSlotManager.Instance.startCircuitSelectMode || (OnlineSlotManager.Instance.startOnlineMode && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit)) {
			CircuitSlot cs;
			if (!OnlineSlotManager.Instance.startOnlineMode) {
				cs = CircuitSlotManager.Instance.getCircuitSlot (-1);
			} else {
				cs = OnlineSlotManager.Instance.getCircuitSlot (-1);
			}

			cs.addBestTime (time);
		} else if (OnlineSlotManager.Instance.startOnlineMode) {
			CircuitSlot cs = OnlineSlotManager.Instance.getCircuitSlot (-1);
			cs.addBestTime (time);
		}
	}

	public float GetBestRecordTime() {
		// Checks circuit mode, then online mode, then a tournament match level; the first match
		// wins, and 9999 is returned when none applies.
		if (CircuitSlotManager.Instance.startCircuitSelectMode) {
            CircuitSlot cs = CircuitSlotManager.Instance.getCircuitSlot(-1);
			return cs.getBestTime ();
		} else if (OnlineSlotManager.Instance.startOnlineMode) {
			CircuitSlot cs = OnlineSlotManager.Instance.getCircuitSlot (-1);
			return cs.getBestTime ();
		} else if (LevelsManager.Instance.startLevelMode && LevelsManager.Instance.levelSelected is TournamentMatchLevel) {
			WeekendTournamentManager manager = FindObjectOfType<WeekendTournamentManager>();
			return manager.GetBestPlayerTimeCurrentTournament();
		}

		return 9999f;
	}

	//Overrided
	public virtual void GetRewards(Racer r, Transform finishmenu) {}

	public virtual void GetRewardsWeekendTournament( Transform gui, bool newTime) {
		// All values come from racer 0 and the current tournament of the WeekendTournamentManager
		// on UserInfoManager.
		Racer r = RacerManager.Instance.getRacer(0);
		WeekendTournamentManager manager = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
		
		Transform TournamentFinishMenuQuad = gui.FindChild("WeekendTournamentFinishMenuQuad");
		
        //Textmeshes
        TournamentFinishMenuQuad.FindChild("NTime").GetComponent<TextMesh>().text = Utilities.transformTime(r.getTime(), true);
		int newPos = manager.GetCurrentTournament().player.position;
		TournamentFinishMenuQuad.FindChild("NPos").GetComponent<TextMesh>().text = newPos.ToString();
		TournamentFinishMenuQuad.FindChild("NRecord").GetComponent<TextMesh>().text = Utilities.transformTime( manager.GetCurrentTournament().player.time, true);
		
		Transform AttemptsWindow = gui.FindChild("AttemptsWindow");
		AttemptsWindow.FindChild("AttemptsWindowQuad").FindChild("NAttempts").GetComponent<TextMesh>().text = "x"+manager.GetCurrentTournament().player.GetRemainingTries().ToString();
		
		//Set Rank obtained and animate
		int rank = manager.TransformRank(newPos);
		// Ranks are 1-based, so rank 1 activates element 0.
		gui.FindChild ("Ranks").GetComponent<ChildElementsGUIWeekendTournament> ().ActivateElement (rank - 1);

        //Buttons
        Transform buttonRestart = gui.FindChild("RestartButton");
		
		int buttonType;
		string restartMessage;
		// A new time picks button type 277, one localized label and animator value 1; otherwise
		// button type 275, another label and -1.
		if (newTime) {
			buttonType = 277;
			restartMessage = LanguageManager.Instance.getText(172).ToUpper();
			TournamentFinishMenuQuad.FindChild("NTime").GetComponent<Animator>().SetInteger("record", 1);
		} else {
			buttonType = 275;
			restartMessage = LanguageManager.Instance.getText(481).ToUpper();
			TournamentFinishMenuQuad.FindChild("NTime").GetComponent<Animator>().SetInteger("record", -1);
		}
		
		buttonRestart.GetComponent<ButtonScriptQuad>().buttonType = buttonType;
		buttonRestart.FindChild("RestartButtonQuad").FindChild("Restart").GetComponent<TextMesh>().text = restartMessage;
	}

	public void ActivateNoAttemptsOnReawardsScreen(ButtonScriptQuad button) {
		// Shows the VideoButton and TokensButton siblings under this object's parent; the button
		// argument is not read.
		transform.parent.FindChild("VideoButton").gameObject.SetActive(true);
		transform.parent.FindChild("TokensButton").gameObject.SetActive(true);
	}

	public virtual void GetRewardsDailyChallenge(bool win, Transform finishmenu){
		Transform Medallist = finishmenu;

		// The cast requires the selected level to be a LevelDailyChallenge, otherwise it throws
		// InvalidCastException.
		LevelDailyChallenge playeddaily = (LevelDailyChallenge)LevelsManager.Instance.levelSelected;

		Transform finishevent = finishmenu.FindChild ("FinishEventPopUp");
		Transform message = finishmenu.FindChild ("Message").GetChild(0);
		// A win shows Continue and the win message; a loss shows Retry, Exit and the lose message.
		// Description is hidden in both cases.
		if (win) {
			finishevent.FindChild("Retry").gameObject.SetActive(false);
			finishevent.FindChild("Exit").gameObject.SetActive(false);
			finishevent.FindChild("Continue").gameObject.SetActive(true);
			message.FindChild("MessageWin").gameObject.SetActive(true);
			message.FindChild("MessageLose").gameObject.SetActive(false);
			message.FindChild("Description").gameObject.SetActive(false);
		} else {
			finishevent.FindChild("Retry").gameObject.SetActive(true);
			finishevent.FindChild("Exit").gameObject.SetActive(true);
			finishevent.FindChild("Continue").gameObject.SetActive(false);
			message.FindChild("MessageWin").gameObject.SetActive(false);
			message.FindChild("MessageLose").gameObject.SetActive(true);
			message.FindChild("Description").gameObject.SetActive(false);

		}

		int medals = 0;

		// Difficulty 'E', 'M' or 'H' shows its own medal group and hides the others, with 1, 2 or
		// 3 medals lit on a win; any other value leaves all three groups as they were.
		switch(playeddaily.GetDifficulty ()){
		case 'E':
			finishmenu.FindChild("DEMedalsMedium").gameObject.SetActive(false);
			finishmenu.FindChild("DEMedalsHard").gameObject.SetActive(false);
			Medallist = finishmenu.FindChild("DEMedalsEasy");
			Medallist.gameObject.SetActive(true);
			Medallist.FindChild("DailyEventMedalXL").gameObject.SetActive(win);
			break;
		case 'M':
			finishmenu.FindChild("DEMedalsEasy").gameObject.SetActive(false);
			finishmenu.FindChild("DEMedalsHard").gameObject.SetActive(false);
			Medallist = finishmenu.FindChild("DEMedalsMedium");
			Medallist.gameObject.SetActive(true);
			Medallist.FindChild("DailyEventMedalXL_1").gameObject.SetActive(win);
			Medallist.FindChild("DailyEventMedalXL_2").gameObject.SetActive(win);
			break;
		case 'H':
			finishmenu.FindChild("DEMedalsEasy").gameObject.SetActive(false);
			finishmenu.FindChild("DEMedalsMedium").gameObject.SetActive(false);
			Medallist = finishmenu.FindChild("DEMedalsHard");
			Medallist.gameObject.SetActive(true);
			Medallist.FindChild("DailyEventMedalXL_1").gameObject.SetActive(win);
			Medallist.FindChild("DailyEventMedalXL_2").gameObject.SetActive(win);
			Medallist.FindChild("DailyEventMedalXL_3").gameObject.SetActive(win);
			break;
		}

		// The result is recorded and completed updated before CreateXML, so the saved data
		// includes this match.
		UserInfoManager.Instance.GetDailyChallengeInfo().setWinLastMatch(win);


		if(win)
		{
			playeddaily.completed = true;
			medals = playeddaily.medals;
		}else{
			playeddaily.completed = false;
		}

		UserInfoManager.Instance.CreateXML ();
	}
	//Rewards of New Record or Special Stunt
	public virtual int RewardsNewRecord(Racer r, Transform rewards) {

		// New Record
		Transform newRecordFrame = rewards.FindChild("BonusFrame3");
		// Each reward method fills one BonusFrame, adds it to Rewards.framesRewards and returns
		// the coins earned; a new record earns 50, otherwise 0 and perfectRace is cleared.
		ButtonScriptQuad bsq = newRecordFrame.FindChild("BonusNewRecord").GetComponent<ButtonScriptQuad>();
		TextMesh tm = newRecordFrame.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		
		int r1 = 0;
		BonusFrame bf = newRecordFrame.GetComponent<BonusFrame>();
		if (r.newRecord) {
			r1 = 50;
			bf.SetValues(tm, bsq, true, r1);
			rewards.GetComponent<Rewards>().framesRewards.Add(bf);
		} else {
			r1 = 0;
			bf.SetValues(tm, bsq, false, r1);
			rewards.GetComponent<Rewards>().framesRewards.Add(bf);
			perfectRace = false;
		}

		return r1;
	}
	
	public virtual int RewardsAlwaysFirst(Racer r, Transform rewards) {

		Transform alwaysFirstFrame = rewards.FindChild("BonusFrame3");
		ButtonScriptQuad alwaysFirst = alwaysFirstFrame.FindChild("BonusAlwaysFirst").GetComponent<ButtonScriptQuad>();
		TextMesh coinsText = alwaysFirstFrame.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		
		BonusFrame bf = alwaysFirstFrame.GetComponent<BonusFrame>();
		
		// Ten coins per counted point: 3 gives 30. Zero marks the frame as not earned, and
		// perfectRace is left unchanged.
		int points = r.alwaysFirst;
		
		if (points == 0) {
			alwaysFirst.isSelected = false;
			bf.SetValues(coinsText, alwaysFirst, false, 0);
			rewards.GetComponent<Rewards>().framesRewards.Add(bf);
			return 0;
		} else {
			alwaysFirst.isSelected = true;
			int newPoints = points * 10; // 10 Coins per each sector (normally)
			bf.SetValues(coinsText, alwaysFirst, true, newPoints);
			rewards.GetComponent<Rewards>().framesRewards.Add(bf);
			return newPoints;
		}
	}

	//Rewards of Stunt
	public virtual int Rewards360degrees(Racer r, Transform rewards) {
		
		// 360 Stunt
		Transform stunt360Frame = rewards.FindChild("BonusFrame4");
		ButtonScriptQuad bsq = stunt360Frame.FindChild("BonusStunt360").GetComponent<ButtonScriptQuad>();
		TextMesh tm = stunt360Frame.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		
		int r1 = 0;
		BonusFrame bf = stunt360Frame.GetComponent<BonusFrame>();
		// A 360 rotation in the air earns 25 coins; otherwise 0 and perfectRace is cleared.
		if (r.airRotation360) {
			bsq.isSelected = true;
			r1 = 25;
			bf.SetValues(tm, bsq, true, r1);
			rewards.GetComponent<Rewards>().framesRewards.Add(bf);
		} else {
			bsq.isSelected = false;
			r1 = 0;
			bf.SetValues(tm, bsq, false, r1);
			rewards.GetComponent<Rewards>().framesRewards.Add(bf);
			perfectRace = false;
		}

		return r1;

	}

	//Rewards of clean race
	public virtual int RewardsCleanRace(Racer r, Transform rewards) {
		
		// No hit with wall
		Transform noHitWallFrame = rewards.FindChild("BonusFrame5");
		ButtonScriptQuad bsq = noHitWallFrame.FindChild("BonusCleanRaceI").GetComponent<ButtonScriptQuad>();
		TextMesh tm = noHitWallFrame.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		
		BonusFrame bf = noHitWallFrame.GetComponent<BonusFrame>();
		int r1 = 0;
		// No wall hit earns 25 coins; otherwise 0 and perfectRace is cleared.
		if (r.noHitValla) {
			r1 = 25;
			bf.SetValues(tm, bsq, true, r1);
		} else {
			r1 = 0;
			bf.SetValues(tm, bsq, false, r1);
			perfectRace = false;
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(bf);

		
		// No hit with rival
		Transform noHitRivalFrame = rewards.FindChild("BonusFrame6");
		ButtonScriptQuad bsq2 = noHitRivalFrame.FindChild("BonusCleanRaceII").GetComponent<ButtonScriptQuad>();
		TextMesh tm2 = noHitRivalFrame.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		
		BonusFrame bf2 = noHitRivalFrame.GetComponent<BonusFrame>();
		int r2 = 0;
		// The rival bonus also needs the wall bonus (r1 != 0), so the total is 0, 25 or 50:
		// hitting a wall but no rival still gives 0.
		if (r1 != 0 && r.noHitRacer) {
			bsq2.isSelected = true;
			r2 = 25;
			bf2.SetValues(tm2, bsq2, true, r2);
		} else {
			bsq2.isSelected = false;
			r2 = 0;
			perfectRace = false;
			bf2.SetValues(tm2, bsq2, false, r2);
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(bf2);

		return r1 + r2;		
	}

	//Rewards of Perfect Go
	public virtual int RewardsPerfectGO(Racer r, Transform rewards) {
		
		// Perfect start
		Transform perfectGO = rewards.FindChild("BonusFrame7");
		ButtonScriptQuad bsq = perfectGO.FindChild("BonusPerfectStart").GetComponent<ButtonScriptQuad>();
		TextMesh tm = perfectGO.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		
		int r1 = 0;
		BonusFrame bf = perfectGO.GetComponent<BonusFrame>();
		// A perfect start earns 25 coins; otherwise 0 and perfectRace is cleared.
		if (r.perfectGo) {
			bsq.isSelected = true;
			r1 = 25;
			bf.SetValues(tm, bsq, true, r1);
		} else {
			bsq.isSelected = false;
			r1 = 0;
			bf.SetValues(tm, bsq, false, r1);
			perfectRace = false;
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(bf);
		
		return r1;		
	}

	//Rewards of Daily
	public virtual int RewardsDaily(Transform rewards, int totalC) {
		
		// Percentage of Daily
		Transform dailyFrame = rewards.FindChild("BonusFrame0");
		ButtonScriptQuad bsq1 = dailyFrame.FindChild("Daily").GetComponent<ButtonScriptQuad>();
		TextMesh tm = bsq1.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>();
		TextMesh tm2 = bsq1.transform.GetChild(0).GetChild(1).GetComponent<TextMesh>();
		
		BonusFrame bf = dailyFrame.GetComponent<BonusFrame>();
		
		// The label shows "+ N%" only when the bonus percentage is positive.
		float percentageBonus = UserInfoManager.Instance.getBonusDiario();
		
		if (percentageBonus > 0)
			tm2.text = "+ " + percentageBonus + "%";
		else
			tm2.text = string.Empty;
		
		// The bonus is that percentage of totalC, truncated by the int casts: 10% of 275 is 27.5,
		// giving 27. The frame is always marked as earned.
		percentageBonus = 	(percentageBonus) * 0.01f * totalC;
		
		
		bf.SetValues(tm, bsq1, true, (int)percentageBonus);
		rewards.GetComponent<Rewards>().framesRewards.Add(bf);
		return (int)percentageBonus;
	}
	
	public virtual void SetTotalCoins(int TotalCoins) {
		// Passes the player's name and the total to UserInfoManager with the flag set to true.
		UserInfoManager.Instance.UpdatePlayerKohins(UserInfoManager.Instance.GetPlayerInfo().name, TotalCoins, true);
	}

	// OVERRIDE 
	public virtual int RewardsLevelCompleted(Racer r, Transform rewards) {return 0;}
	// OVERRIDE 
	public virtual int RewardsLevelCompletedFirsTime(Racer r, Transform rewards) {return 0;}

	public void selectRestartArrows() {
		// Highlights Restart and hides the Continue arrows on every player's finish menu, setting
		// the Restart label text; selectContinuetArrows is its mirror.
		for (int i=0; i<this.GRData.numPlayers; i++) {
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Continue").FindChild ("ArrowL").gameObject.SetActive (false);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Continue").FindChild ("ArrowR").gameObject.SetActive (false);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Restart").FindChild ("ArrowL").gameObject.SetActive (true);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Restart").FindChild ("ArrowR").gameObject.SetActive (true);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Restart").FindChild ("RestartQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (323);
		}
	}

	public void selectContinuetArrows() {
		// Mirror of selectRestartArrows: Continue arrows on, Restart arrows off, and a different
		// Restart label text.
		for (int i=0; i<this.GRData.numPlayers; i++) {
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Continue").FindChild ("ArrowL").gameObject.SetActive (true);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Continue").FindChild ("ArrowR").gameObject.SetActive (true);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Restart").FindChild ("ArrowL").gameObject.SetActive (false);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Restart").FindChild ("ArrowR").gameObject.SetActive (false);
			this.HUDList [i].transform.FindChild ("FinishMenu").FindChild ("Restart").FindChild ("RestartQuad").GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (94);
		}
	}

	private void OnApplicationPause(bool pauseStatus) {
		// backScene is only called when the app is paused while Time.timeScale is not 0; resuming
		// does nothing.
		if (pauseStatus && Time.timeScale != 0) {
			SceneManager.Instance.backScene();
		}
		
	}
}
