/*
 * Runs a lap time-trial mode in which a user ghost and a configured number of extra ghosts are
 * spawned and replayed, with the best lap kept in PlayerPrefs under "GhostRecordUser". Awake
 * builds the ghosts, Start binds each player's HUD widgets, and StartGame starts playback and
 * capture. On every finished lap MetaPass compares the lap to the stored record, saves a faster
 * one and rewrites the user ghost, then resets all ghosts and timers. InvalidateLap clears
 * bGhostAvaliable so the current lap cannot set a record, and the next MetaPass sets it true
 * again.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GhostClub : GameRules
{
	protected GameObject[] ghosts;
	protected RigidAnimationCapture[] racs;
	protected RigidAnimationLauncher[] rals;

	protected List<RecordTimer> bestTimeGUI = new List<RecordTimer>();
	protected List<RecordTimer> chronoGUI = new List<RecordTimer>();	//contandor tiempo
	protected List<VelocityGUI> velocityGUI = new List<VelocityGUI>();	//velocidad instantanea

	public float timeSinceLastCheckpoint;

	public List<TextMesh> timerCheckpointListUp = new List<TextMesh>();
	public List<TextMesh> timerCheckpointListDown = new List<TextMesh>();

	public string ghostName;

	public TextMesh timerCheckpointUp;
	public TextMesh timerCheckpointDown;

	public TextMesh timeLap;
	public List<TextMesh> timeLapList = new List<TextMesh>();

	protected List<TextMesh> numLapsGUI = new List<TextMesh>();
	protected List<TextMesh> numLapsTotalGUI = new List<TextMesh>();
	protected GameObject ghostUser;
	protected RigidAnimationCapture racUser;
	protected RigidAnimationLauncher ralUser;
	protected List<RecordTimer> bestTimeGUI2 = new List<RecordTimer>();
	protected float ghostTime;
	public bool bGhostAvaliable=true;
	public override void Awake()
	{
		// Any earlier stored record is overwritten here. The value 1000 means "no record yet" and
		// is tested for in StartGame and MetaPass.
		PlayerPrefs.SetFloat("GhostRecordUser", 1000f);
		base.Awake();
		string nameTrack;
		// The track name comes from the selected circuit slot when CircuitSlotManager.Instance.b
		// is true, otherwise from the selected level. It prefixes every ghost's level name.
		if (CircuitSlotManager.Instance.b)
		{
			nameTrack = (CircuitSlotManager.Instance.getCircuitSlot(CircuitSlotManager.Instance.getSlotSelected())).name;
		}
		else
		{
			nameTrack = LevelsManager.Instance.getLevelSelected().getUniqueName();
		}

		ghosts = new GameObject[((GhostClubData)GRData).numGhosts];
		racs = new RigidAnimationCapture[((GhostClubData)GRData).numGhosts];
		rals = new RigidAnimationLauncher[((GhostClubData)GRData).numGhosts];

		for (int i = 0; i < ((GhostClubData)GRData).numGhosts; i++)
		{
			ghosts[i] = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
			ghosts[i].name = "GhostUserClub" + i;
			racs[i] = ghosts[i].GetComponent<RigidAnimationCapture>();
			rals[i] = ghosts[i].GetComponent<RigidAnimationLauncher>();

			// With track "Desert" and two ghosts the names are "DesertClub0" and "DesertClub1",
			// while the user ghost below uses the bare track name.
			racs[i].ghostLevelName = nameTrack + "Club" + i;
			rals[i].ghostLevelName = nameTrack + "Club" + i;

			racs[i].ghostType = "User";
			rals[i].ghostType = "User";
		}

		ghostUser = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
		ghostUser.name = "GhostUser";
		racUser = ghostUser.GetComponent<RigidAnimationCapture>();
		ralUser = ghostUser.GetComponent<RigidAnimationLauncher>();
		racUser.ghostLevelName = nameTrack;
		ralUser.ghostLevelName = nameTrack;
		racUser.ghostType = "User";
		ralUser.ghostType = "User";
		

		RacerManager.Instance.startRacers();
		bGhostAvaliable = true;
	}

	protected override void Start()
	{
		base.Start();
		bGhostAvaliable = true;

		//Modo Ghost Play
		for (int i = 0; i < GRData.numPlayers; i++)
		{
			// The HUD is found by fixed child names and indices, and a missing child makes the
			// chained FindChild call throw. The lists are indexed by player, and MetaPass and
			// ShowTimeDifference index them with the racer's ID.
			bestTimeGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record").GetComponent<RecordTimer>());
			chronoGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetComponent<RecordTimer>());
			chronoGUI[i].SetTime(0);

			timerCheckpointListUp.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIDown").GetChild(0).GetChild(0).GetComponent<TextMesh>());
			timerCheckpointListDown.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIUp").GetChild(0).GetChild(0).GetComponent<TextMesh>());

			timeLapList.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).GetChild(0).GetComponent<TextMesh>());

			velocityGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Speed").GetComponent<VelocityGUI>());
			velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());
		}
	}

	public override void StartGame()
	{
		base.StartGame();
		ralUser.bStartAnimation = true;
		racUser.bCaptureAvaliable = true;
		ghostTime = PlayerPrefs.GetFloat("GhostRecordUser");

		// The stored best time is shown only when a real record exists, not the sentinel.
		if (ghostTime != 1000)
		{
			for (int i = 0; i < GRData.numPlayers; i++)
			{
				bestTimeGUI[i].SetTime(ghostTime);
			}
		}

		for (int i = 0; i < ((GhostClubData)GRData).numGhosts; i++)
		{
			rals[i].bStartAnimation = true;
			// The extra ghosts only replay. Capture stays on for the user ghost alone.
			racs[i].bCaptureAvaliable = false;
		}
	}

	public override void LateUpdate()
	{
		// The lap clock is refreshed only between the start and the end of the race.
		if (!gameEnd && gameStart)
		{
			base.LateUpdate();

			//GUI
			for (int i = 0; i < GRData.numPlayers; i++)
			{
				chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTimeLap());
			}

		}
	}

	//al completar la vuelta
	public override void MetaPass(Racer r)
	{
		//Registrar tiempo
		r.addLap();

		// A previous best of -1 marks a first lap, so the "Lap Record" message is skipped for it.
		float prevTime = r.getBestTime();
		bool newRecord = r.setBestTime();

		//record del ghost si se ha actualizado
		if (bGhostAvaliable)
		{
			// After an invalidated lap the record is not re-read, so the earlier ghostTime is
			// used.
			ghostTime = PlayerPrefs.GetFloat("GhostRecordUser");
		}

		//record mio
		int id = r.getID();
		if (!r.isIA() && newRecord)
		{
			if (ghostTime != 1000)
			{
				bestTimeGUI[id].SetTime(ghostTime);
			}

			//si he roto record y no es primera vuelta
			if (prevTime != -1)
			{ 
				StartCoroutine(ShowMessage("Lap Record", 1, 1, r, true));
			}
		}

		// Replay and capture restart on every lap, valid or not, so the next lap is recorded
		// again.
		ralUser.resetGhost();
		racUser.bCaptureAvaliable = true;

		// With the stored value 1000 and a lap of 62.5, 62.5 is saved, shown as the best time and
		// written to the ghost. A following lap of 63.1 is not lower, so nothing changes.
		if (bGhostAvaliable && r.getTimeLap() < ghostTime)
		{
			PlayerPrefs.SetFloat("GhostRecordUser", r.getTimeLap());
			
			bestTimeGUI[id].SetTime(r.getTimeLap());

			if (TracksManager.Instance.isOpen() && bGhostAvaliable)
			{
				racUser.updateGhost(false, false);
				racUser.updateGhost(true, false);
			}
			else if (bGhostAvaliable)
			{
				racUser.updateGhost(false, false);
			}
		}

		for (int i = 0; i < ((GhostClubData)GRData).numGhosts; i++)
		{
			rals[i].resetGhost();
		}
		bGhostAvaliable = true;
		for (int i = 0; i < ((GhostClubData)GRData).numGhosts; i++)
		{
			racs[i].resetTimer();
		}
		bGhostAvaliable = true;
		racUser.resetTimer();
		// The lap time is zeroed only after it has been compared and saved above.
		r.setTimeLap(0);

		// The race ends once the lap counter exceeds numLaps, but only when finishWithObj is set.
		if (GRData.finishWithObj && r.getLap() > GRData.numLaps)
		{
			EndGame(8, true);
		}
	}

	public override void EndGame(int timeMenu, bool finished=false)
	{
		// The base always receives false, whatever finished was passed in.
		base.EndGame(timeMenu, false);
		racUser.updateGhost(true);

		Racer r = RacerManager.Instance.racers[0];

		gameEnd = true;
		RacerManager.Instance.enableRacers(false);

		StartCoroutine(ReturnMenu(8));
	}

	public override void CheckpointPass(Racer r, bool meta=false)
	{
	}

	public override void InvalidateLap(Racer r)
	{
        // The message shows only for the first invalidation in a lap, because the flag is cleared
        // right after.
        if (bGhostAvaliable)
        {
            StartCoroutine(ShowMessage("Time Lap Expired", 0, 1, r, true));
        }
		bGhostAvaliable = false;
		racUser.bCaptureAvaliable = false;
	}

	public IEnumerator ShowTimeDifference(Racer racer)
	{
		// After a 0.1 s delay, shows how far the racer's best time is from ghostTime.
		yield return new WaitForSeconds(0.1f);	

		float timeActualGhost = ghostTime;
		float timeRacer = racer.getBestTime();

		float diffTime = Mathf.Abs(timeActualGhost - timeRacer);

		TextMesh tmesh;
		// Ghost 62.5 and best 61.25 give a gap of 1.25. The gap is positive, so the Down list is
		// used, and the text reads "-01:25".
		if ((timeActualGhost - timeRacer) >= 0)
		{
			tmesh = timerCheckpointListDown[racer.getID()];
		}
		else
		{
			tmesh = timerCheckpointListUp[racer.getID()];
		}

		tmesh.transform.parent.parent.gameObject.SetActive(true);
		tmesh.transform.parent.parent.GetComponent<TimerAlive>().setTimer(2f);


		//Millisecond
		int mil = 0;
		//minutos segundos
		int minutes = Mathf.FloorToInt(diffTime / 60F);
		int seconds = Mathf.FloorToInt(diffTime - minutes * 60);
		// mil holds hundredths of a second. Minutes are shown only when at least one whole minute
		// has passed.
		mil = Mathf.FloorToInt((diffTime - minutes * 60 - seconds) * 100);

		string minutesT = string.Empty;
		if (minutes > 0)
		{
			minutesT = string.Format("{0:00}", minutes) + ":";
		}

		string sSec = string.Format("{0:00}", seconds) + ":";

		tmesh.text = "";

		if ((timeActualGhost - timeRacer) >= 0)
		{
			tmesh.text = "-";
		}

		tmesh.text += minutesT + sSec + string.Format("{0:00}", mil); 
	}
}
