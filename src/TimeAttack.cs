/*
 * Runs a time-attack race against recorded ghost laps whose best times are kept in PlayerPrefs
 * under GhostRecordDalremex keys. Awake creates the ghost objects from the Ghost/Ghost resource,
 * one for a daily challenge or numGhosts otherwise, and wires each to its capture and launcher
 * components. LateUpdate loads the stored ghost times once, and MetaPass reloads them every lap,
 * compares the lap against the fastest ghost, shows the gap through ShowTimeDifference and records
 * a new ghost when the lap is faster. Checkpoint passes do nothing in this mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeAttack : GameRules
{		
	#region PUBLIC VARIABLES 
	//ghostVS
	public string ghostName;
	//GUI
	public TextMesh timerCheckpointUp;
	public TextMesh timerCheckpointDown;
	public TextMesh timeLap;
	#endregion
	
	#region PRIVATE VARIABLES
	//Ghost Control VS
	protected GameObject[] ghosts;
	/// <summary>
	/// Parallel arrays sized numGhosts, indexed by ghost number.
	/// </summary>
	protected RigidAnimationCapture[] racs;
	protected RigidAnimationLauncher[] rals;
	protected float[] ghostTimes;
	/// <summary>
	/// Minimum of ghostTimes; a value of 1000 skips the record and difference displays in MetaPass.
	/// </summary>
	protected float ghostTime;
	
	/// <summary>
	/// Stays false until the first LateUpdate has read the ghost times.
	/// </summary>
	private bool bLoadTimes;
	
	//GUI
	protected List <RecordTimer> bestTimeGUI = new List <RecordTimer>();
	protected List <RecordTimer> chronoGUI = new List <RecordTimer>();
	protected List <VelocityGUI> velocityGUI = new List <VelocityGUI>();
	
	public List<TextMesh> timerCheckpointListUp = new List<TextMesh>();
	public List<TextMesh> timerCheckpointListDown = new List<TextMesh>();
	public List<TextMesh> timeLapList = new List<TextMesh>();
	#endregion

	#region PUBLIC METHODS
	public override void Awake()
	{
		Level lActual = LevelsManager.Instance.getLevelSelected();

		base.Awake();
		string levelName = "";
		// levelName prefixes each ghost's ghostLevelName with "K" and the index, e.g. a name X
		// gives XK0, XK1.
		if(CircuitSlotManager.Instance.tutorial)
			levelName = CircuitSlotManager.Instance.getCircuitSlot(CircuitSlotManager.Instance.getSlotSelected()).name;
		else
			levelName = lActual.getUniqueName();
		
		ghosts = new GameObject[((GhostVsData)GRData).numGhosts];
		racs = new RigidAnimationCapture[((GhostVsData)GRData).numGhosts];
		rals = new RigidAnimationLauncher[((GhostVsData)GRData).numGhosts];
		ghostTimes = new float[((GhostVsData)GRData).numGhosts];

		if(lActual is LevelDailyChallenge)
		{
			// A daily challenge fills only index 0, with no level name and an empty ghostNum.
			ghosts[0] = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
			ghosts[0].name = "GhostDalremex";

			racs[0] = ghosts[0].GetComponent<RigidAnimationCapture>();
			rals[0] = ghosts[0].GetComponent<RigidAnimationLauncher>();
			racs[0].ghostType = "Dalremex";
			rals[0].ghostType = "Dalremex";
			racs[0].ghostNum = string.Empty;
			rals[0].ghostNum = string.Empty;
		}
		else
		{
			for(int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
			{
				ghosts[i] = Instantiate (Resources.Load ("Ghost/Ghost")) as GameObject;
				ghosts[i].name = "GhostDalremex" + i.ToString();
				
				racs[i] = ghosts[i].GetComponent<RigidAnimationCapture>();
				rals[i] = ghosts[i].GetComponent<RigidAnimationLauncher>();
				racs[i].ghostLevelName = levelName + "K" + i.ToString();
				rals[i].ghostLevelName = levelName + "K" + i.ToString();
				racs[i].ghostType = "Dalremex";//Fijo Dalremex hasta q se coja el record
				rals[i].ghostType = "Dalremex";//Fijo Dalremex hasta q se coja el record
				// Ghost 0 has no number suffix and ghost i uses i+1, matching the keys
				// GhostRecordDalremex, GhostRecordDalremex2 and so on.
				if(i > 0)
				{
					racs[i].ghostNum = (i+1).ToString ();
					rals[i].ghostNum = (i+1).ToString ();	
				}
			}
		}

		// Racers are started only after the ghosts exist.
		RacerManager.Instance.startRacers(null, null, null);
	}
	protected override void Start()
	{
		base.Start();
		for (int i=0; i<GRData.numPlayers; i++)
		{
			//GUI RecordTimer
			bestTimeGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record").GetComponent<RecordTimer>());
			
			//GUI Chrono
			chronoGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetComponent<RecordTimer>());
			chronoGUI[i].SetTime(0f);
			
			//CheckpointTime
			timerCheckpointListUp.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIDown").GetChild(0).GetChild(0).GetComponent<TextMesh>());
			timerCheckpointListDown.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIUp").GetChild(0).GetChild(0).GetComponent<TextMesh>());
			
			//CheckpointTime
			timeLapList.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).GetChild(0).GetComponent<TextMesh>());
			
			//GUI Velocimetro
			velocityGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Speed").GetComponent<VelocityGUI>());
			velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());
		}
	}
	public override void StartGame()
	{
		base.StartGame();

		// Every ghost starts playback and capture when the race begins.
		for(int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
		{
			rals[i].bStartAnimation = true;
			racs[i].bCaptureAvaliable = true;
		}
	}
	public override void LateUpdate()
	{		
		//Si no esta cargado el Ghost de la PlayerPrefs
		if(!bLoadTimes)
		{
			// PlayerPrefs.GetFloat returns 0 for a missing key, and Mathf.Min takes the fastest,
			// e.g. 42.5 and 40.1 give 40.1.
			ghostTimes[0] = PlayerPrefs.GetFloat("GhostRecordDalremex");

            if (((GhostVsData)GRData).numGhosts > 1)
            {
                for (int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
                {
                    if (i > 0)
                    {                        
                        ghostTimes[i] = PlayerPrefs.GetFloat("GhostRecordDalremex"+(i+1).ToString ());
                    }
                }
            }

			ghostTime = Mathf.Min (ghostTimes);
			
			bLoadTimes = true;
		}
		
		
		// The base update and the chrono run only between start and end.
		if(!gameEnd && gameStart)
		{			
			base.LateUpdate();
			
			for (int i=0; i<GRData.numPlayers; i++)
			{
				chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTimeLap());
			}
		}
	}
	public override void MetaPass(Racer r)
	{
		r.addLap ();
		
		//Record time
		float old_time = r.getBestTime ();
		bool newRecord = r.setBestTime ();

		// Times are reread every lap so a record stored on an earlier lap is included.
		ghostTimes[0] = PlayerPrefs.GetFloat("GhostRecordDalremex");
		
		if(((GhostVsData)GRData).numGhosts > 1)
		{
			for (int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
			{
				if(i > 0)
				{				
					ghostTimes[i] = PlayerPrefs.GetFloat("GhostRecordDalremex"+ (i+1).ToString ());
				}
			}
		}
		ghostTime = Mathf.Min(ghostTimes);
		
		int id = r.getID();
		if(!r.isIA() && newRecord)
		{		
			//GUI Record time
			if(ghostTime != 1000f)
				bestTimeGUI[id].SetTime(ghostTime);
			
			if (old_time != -1f)
			{
				StartCoroutine(ShowMessage(LanguageManager.Instance.getText(60), 0f, 2f, r, true));
			}
		}
		
		//Time GUI
		if(ghostTime != 1000f)		
			StartCoroutine(ShowTimeDifference(r));

		// Each lap restarts every ghost's playback and re-enables capture.
		for (int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
		{
			//Reseteo del tiempo del ghost
			rals[i].resetGhost();
			racs[i].bCaptureAvaliable = true;
		}

		//Si el tiempo es menor creo nuevo fantasma
		if(r.getTimeLap() < ghostTime)
		{			
			PlayerPrefs.SetFloat("GhostRecordDalremex", r.getTimeLap());
			
			//GUI
			bestTimeGUI[id].SetTime(r.getTimeLap());
			if(TracksManager.Instance.isOpen())
			{
				for (int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
				{
					racs[i].updateGhost(false, false);
					racs[i].updateGhost(true, false);
				}
			}
			else
			{
				for (int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
				{
					racs[i].updateGhost(false, false);
				}
			}
		}

		for(int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
		{
			// Capture timers are reset after updateGhost so the next lap is captured from zero.
			racs[i].resetTimer();
		}

		r.setTimeLap(0f);

		// The race ends once getLap() exceeds numLaps, and only when finishWithObj is set.
		if(GRData.finishWithObj && r.getLap() > GRData.numLaps)
			EndGame(6, true);
	}

	public override void EndGame(int timeMenu, bool finished=false)
	{
		// The base always receives 8, while ReturnMenu gets the caller's timeMenu.
		base.EndGame(8, finished);
		for(int i = 0; i < ((GhostVsData)GRData).numGhosts; i++)
		{
			racs[i].updateGhost(true, false);
		}

		Racer lastRacer = RacerManager.Instance.racers[0];

		gameEnd = true;
		RacerManager.Instance.enableRacers(false);
		
		if(finished)
			StartCoroutine(ReturnMenu(timeMenu));
	}

    public override void CheckpointPass(Racer r, bool meta=false)
	{
	}

	#endregion
	
	#region PRIVATE METHODS
	/// <summary>
	/// After 0.1 s compares ghostTime with the best time: a best time no slower than the ghost uses
	/// the Down list with a "-" prefix, e.g. ghost 65.5 and best 63.25 give "-02:25". Minutes
	/// appear only when nonzero, e.g. a gap of 75.5 gives "01:15:50".
	/// </summary>
	public IEnumerator ShowTimeDifference(Racer racer)
	{
		
		yield return new WaitForSeconds(0.1f);
		float timeActualGhost = ghostTime;
		float timeRacer = racer.getBestTime();
		
		float diffTime = Mathf.Abs(timeActualGhost - timeRacer);
		
		TextMesh tmesh = null;
		
		if(timeActualGhost >= timeRacer)
		{
			tmesh = timerCheckpointListDown[racer.getID()];
		}
		else
		{
			tmesh = timerCheckpointListUp[racer.getID()];
		}
		
		tmesh.transform.parent.parent.gameObject.SetActive(true);
		
		//Time GUI
		tmesh.transform.parent.parent.GetComponent<TimerAlive>().setTimer(2f);
		
		
		
		int mil = 0;		
		int minutes = Mathf.FloorToInt(diffTime / 60F);
		int seconds = Mathf.FloorToInt(diffTime - minutes * 60);
		// Hundredths of the fractional remainder, e.g. 2.25 leaves 0.25 and gives 25.
		mil = Mathf.FloorToInt((diffTime - minutes * 60 - seconds) *100);
		string minutesT = string.Empty;
		if(minutes > 0)
			minutesT = string.Format("{0:00}", minutes) + ":";
		
		string sSec = string.Format("{0:00}", seconds) + ":";
		
		tmesh.text = string.Empty;
		
		if(timeActualGhost >= timeRacer)
		{
			tmesh.text = "-";
		}
		
		tmesh.text += minutesT + sSec + string.Format("{0:00}", mil);		
		
	}
	#endregion
}
