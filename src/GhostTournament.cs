/*
 * Runs a time-trial tournament race in which the racer is compared against recorded rival ghosts,
 * then reports the result. Awake builds one playback ghost per rival from the tournament match
 * data, plus a capture ghost for the player. Start binds each player's HUD widgets, and StartGame
 * launches playback and capture together. Checkpoint and finish-line events compare the racer's
 * elapsed time with the ghosts' recorded checkpoint times and flash the nearest faster and slower
 * gaps. At the finish, a new best time goes to PlayerPrefs and to the tournament manager with the
 * captured ghost, and online win or lose results are posted as forms whose JSON replies choose the
 * next scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GhostTournament : GameRules {

	/// <summary>
	/// Per-player record widgets, indexed by player index in the order Start adds them; their digit
	/// objects are hidden and their text cleared at start.
	/// </summary>
	protected List<RecordTimer> bestTimeGUI = new List <RecordTimer> ();
	/// <summary>
	/// Per-player running clocks, refreshed every LateUpdate with either lap time or total race
	/// time.
	/// </summary>
	protected List<RecordTimer> chronoGUI = new List <RecordTimer> ();
	protected List<VelocityGUI> velocityGUI =  new List<VelocityGUI>();

	public string ghostName;
	
	/// <summary>
	/// The Up list holds the popup used when a ghost was faster than the racer, and the Down list
	/// the one used when a ghost was slower or equal; both are indexed by racer ID in
	/// ShowTimeDifference.
	/// </summary>
	public List<TextMesh> timerCheckpointListUp = new List<TextMesh> ();
	public List<TextMesh> timerCheckpointListDown = new List<TextMesh> ();
	public List<TextMesh> timeLapList = new List<TextMesh> ();
	
	public TextMesh timerCheckpointUp;
	public TextMesh timerCheckpointDown;
	public TextMesh timeLap;

	/// <summary>
	/// Current-lap text per player; MetaPass rewrites it and replays its lap animation only when
	/// the number changes.
	/// </summary>
	protected List<TextMesh> numLapsGUI = new List<TextMesh> ();
	protected List<TextMesh> numLapsTotalGUI = new List<TextMesh> ();

	/// <summary>
	/// Target-time widgets per player, seeded in Start and overwritten whenever a new best time is
	/// set.
	/// </summary>
	protected List<RecordTimer> bestTimeGUI2 = new List <RecordTimer> ();
	/// <summary>
	/// Gets one entry, the lap time, each time MetaPass runs before the game ends.
	/// </summary>
	public List <float> timesPerLap = new List<float>();
	
	/// <summary>
	/// Parallel to rals; both arrays are sized numGhosts, and index i in each belongs to rival i.
	/// </summary>
	protected GameObject[] ghosts;
	/// <summary>
	/// Cleared by InvalidateLap; EndGame also reads it.
	/// </summary>
	public bool bGhostAvaliable = true;
	protected GameObject PlayerGhost;

	/// <summary>
	/// Records the player's run; when a record is set, it is handed to updateGhostTournament and
	/// WTM.NewRecord.
	/// </summary>
	protected RigidAnimationCapture rac_player;
	protected RigidAnimationLauncher[] rals;
	protected RigidAnimationLauncher ral;
	protected float ghostTime;
	/// <summary>
	/// Infinity until StartGame reads the "GhostRecordUser" preference. Awake writes 1000 to that
	/// key first, so it holds 1000 unless the key is rewritten in between. It is used as the target
	/// in the rewards screen and the win/lose check.
	/// </summary>
	private float initialGhostTime = Mathf.Infinity;
	
	private WeekendTournamentManager WTM;
	private TournamentMatchLevel match;

	/// <summary>
	/// Number of auto triggers on the track, set in Start; it turns a lap and a checkpoint into a
	/// race-wide checkpoint index.
	/// </summary>
	private int totalNumCheckpoints = 0;
    /// <summary>
    /// Set once the racer passes maxTimeValidGhost or a lap is invalidated; it stays set, stops
    /// capture, and is passed negated to WTM.NewRecord.
    /// </summary>
    private bool timeGhostExceeded;
	/// <summary>
	/// Stays 0 until a successful win reply arrives; while it is 0 the points rows on the rewards
	/// screen are hidden.
	/// </summary>
	private int FinalScore = 0;

	/// <summary>
	/// WTM must be found before base.Awake and the ghost loop, because rival data comes from its
	/// match. GRData must be a GhostTournamentData, and the match must have at least numGhosts
	/// rivals, since rivals[i] is read for each ghost index.
	/// </summary>
	public override void Awake(){
		WTM = FindObjectOfType<WeekendTournamentManager> ();
		match = WTM.GetMatch ();


		// Resets the stored user record on every load, before StartGame reads it back as the ghost
		// target.
		PlayerPrefs.SetFloat ("GhostRecordUser", 1000f);
		base.Awake ();

		ghosts = new GameObject[((GhostTournamentData)GRData).numGhosts];

		rals = new RigidAnimationLauncher[((GhostTournamentData)GRData).numGhosts];
		
		rac_player = new RigidAnimationCapture();
		
		for (int i=0; i<((GhostTournamentData)GRData).numGhosts; i++) {

			ghosts[i]= Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
            ghosts[i].name = "GHOSTRIVAL_" + i;
			rals[i] = ghosts[i].GetComponent<RigidAnimationLauncher>();
			// Each rival ghost replays that rival's ghost XML; the rival at position 1 is flagged
			// with goldName.
			rals[i].SetGhostData(WTM.GetMatch().rivals[i].GetGhostXML());
			rals[i].GhostName = WTM.GetMatch().rivals[i].name;

			if(WTM.GetMatch().rivals[i].position==1){
				rals[i].goldName = true;
			}

			rals[i].ghostType = "Dalremex";
			
			// Rival ghosts only play back, so their capture component is off; the player ghost
			// below is set up the other way round.
			ghosts[i].GetComponent<RigidAnimationCapture>().enabled=false;	
    		}
		
		PlayerGhost = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
		PlayerGhost.name = "GHOSTPLAYER";
		rac_player = PlayerGhost.GetComponent<RigidAnimationCapture>();
		PlayerGhost.GetComponent<RigidAnimationLauncher>().enabled=false;
		
		rac_player.ghostType = "Dalremex";

		// Racers are started here so that Start can already query getRacer and racers by index.
		RacerManager.Instance.startRacers ();

		timeGhostExceeded = false;
    }



    protected override void Start()
	{
		base.Start ();

		// HUD widgets are located by fixed child paths under HUDList[i]; if any child is missing,
		// the chained call throws a NullReferenceException.
		for (int i=0; i<GRData.numPlayers; i++) {
			numLapsGUI.Add ((HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("LapsQuad").FindChild("Lap")).GetComponent<TextMesh>());
			// The lap counter starts at 1, and the total shows GRData.numLaps.
			numLapsGUI[i].text = 1.ToString ();
			numLapsTotalGUI.Add((HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("TotalLaps").GetChild(0).GetChild(0)).GetComponent<TextMesh>());
			numLapsTotalGUI[i].text = GRData.numLaps.ToString ();

			bestTimeGUI.Add ((HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record")).GetComponent<RecordTimer>());
			bestTimeGUI [i].secondsGO.SetActive(false);
			bestTimeGUI [i].minutesGO.SetActive(false);
			bestTimeGUI [i].microGO.SetActive(false);
			bestTimeGUI [i].GetComponent<TextMesh>().text=string.Empty;

			chronoGUI.Add((HUDList[i].transform.FindChild("Right").FindChild("LapTime")).GetComponent<RecordTimer>());
			chronoGUI [i].SetTime (0f);

			timerCheckpointListUp.Add((HUDList[i].transform.FindChild("CheckPointTimerGUIDown").GetChild(0).GetChild(0)).GetComponent<TextMesh>());
			timerCheckpointListDown.Add((HUDList[i].transform.FindChild("CheckPointTimerGUIUp").GetChild(0).GetChild(0)).GetComponent<TextMesh>());

			timeLapList.Add((HUDList[i].transform.FindChild("TimeLap").GetChild(0).GetChild(0)).GetComponent<TextMesh>());

			velocityGUI.Add((HUDList[i].transform.FindChild("Left").FindChild("Speed")).GetComponent<VelocityGUI>());
			velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());

			bestTimeGUI2.Add((HUDList[i].transform.FindChild("Right").FindChild("TargetTime")).GetComponent<RecordTimer>());
			
			// The target time comes from GetBestRecordTime and is stored on the racer before the
			// widget displays it.
			RacerManager.Instance.racers[i].setBestTime(GetBestRecordTime());
			bestTimeGUI2[i].SetTime(RacerManager.Instance.racers[i].getBestTime());
		}

		// Counted after base.Start; CheckpointPass and CalculateDifferenceTimeWithGhost depend on
		// it.
		totalNumCheckpoints = TriggersManager.Instance.amountAutoTriggers ();
	}

	
	public override void StartGame(){
		base.StartGame ();

		// Picks up the target time once, at race start; later record writes do not change it.
		initialGhostTime = PlayerPrefs.GetFloat ("GhostRecordUser");
		// Ghost playback and player capture start in the same call, so their timers share a zero
		// point.
		foreach(RigidAnimationLauncher ral in rals)
			ral.bStartAnimation = true;

		rac_player.bCaptureAvaliable = true;
	}
	
	/// <summary>
	/// Finished racers are ignored. On an open track, checkpoint 0 and the last checkpoint show no
	/// gap; on other tracks only checkpoint 0 is skipped. For example, with 5 checkpoints on an
	/// open track, gaps appear at 1, 2 and 3.
	/// </summary>
	public override void CheckpointPass (Racer r, bool meta = false){
		if (!r.isFinished()) {
			
			if (TracksManager.Instance.isOpen()){
				if(r.indexLastCheckpoint != 0 && r.indexLastCheckpoint != totalNumCheckpoints-1){
					CalculateDifferenceTimeWithGhost(r);
				}
			} else {
				if(r.indexLastCheckpoint != 0){
					CalculateDifferenceTimeWithGhost(r);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses -1 and 1000 as "not found" values for the nearest faster and the nearest slower ghost
	/// time. In per-lap mode it compares lap time at the lap-local checkpoint index; otherwise it
	/// compares race time at a race-wide index.
	/// </summary>
	private void CalculateDifferenceTimeWithGhost(Racer r, bool meta = false){
		//we're calculating the nearest top and the nearest down time between p1 and p2
		float timeUp = -1f;
		float timeDown = 1000;
		float timeRacer;
		int checkPointId;
		
		if(((GhostTournamentData)GRData).ghostPerLap){
            timeRacer = r.getTimeLap();
            checkPointId = r.indexLastCheckpoint;
        }else{
			timeRacer = r.getTime ();
			if (meta){
				// MetaPass calls addLap first, so getLap is already the next lap. Finishing lap 2
				// of a closed track with 6 checkpoints gives getLap 3 and index (3-1)*6 = 12.
				if(TracksManager.Instance.isOpen())
					checkPointId = (r.getLap()-1)*totalNumCheckpoints -1;
				else
					checkPointId = (r.getLap()-1)*totalNumCheckpoints;
			}
			else
				checkPointId = (r.getLap()-1)*totalNumCheckpoints+r.indexLastCheckpoint;
		}
		
		// A ghost counts only if it has checkpoint times and its recorded count reaches the index
		// being compared.
		for (int j=0; j<rals.Length; j++) {
			//skip the ghost if the ghost didn't pass by the line of the checkpoint (include emptyTimeCheckpoint)
			if (!rals[j].emptyTimeCheckPoint() && checkPointId<=rals[j].totalTimeCheckPoint()) {
				float ritmoGhost=0;
				int Num_checkPoints=0;
				// Works out the ghost's checkpoints per lap to filter out ghosts recorded on
				// another layout. Example: a closed track, 3 laps and 19 recorded times give
				// (19-1)/3 = 6, which must equal the 6 auto triggers. The integer division
				// truncates.
				if(TracksManager.Instance.isClosed()){//num meta = last checkpoint
					Num_checkPoints = rals[j].totalTimeCheckPoint()-1;//-1 to check
				}else{
					Num_checkPoints = rals[j].totalTimeCheckPoint();
				}
				//calculate Num_checkPoints by lap
				if(!((GhostTournamentData)GRData).ghostPerLap){
					Num_checkPoints = (int)(Num_checkPoints/((GhostTournamentData)GRData).numLaps);
				}
				if(TriggersManager.Instance.autoTriggers.Count==Num_checkPoints && rals[j].totalTimeCheckPoint() >= checkPointId){
					// At the finish line, the ghost's checkpoint time is used while laps remain;
					// once getLap passes numLaps, the ghost's total time is used.
					if (meta){
						if(r.getLap() <= ((GhostTournamentData)GRData).numLaps){
							ritmoGhost = rals[j].getTimerCheckPoint(checkPointId);
						}else{
							ritmoGhost = rals [j].GetTotalTime();
						}
					} else {
						ritmoGhost = rals[j].getTimerCheckPoint(checkPointId);
					}

					// Negative indexes are skipped. timeUp keeps the largest ghost time below the
					// racer and timeDown the smallest at or above it. Example: with the racer at
					// 30.0 and ghosts at 28.5, 29.2, 31.0 and 33.4, timeUp is 29.2 and timeDown is
					// 31.0.
					if(checkPointId >=0){
						//top time
						if(ritmoGhost < timeRacer){
							//nos quedamos con el mas cercano por abajo
							if(timeUp==-1f || timeUp < ritmoGhost){
								timeUp = ritmoGhost;
							}							
						}else if(ritmoGhost >= timeRacer){
                            //nos quedamos con el mas cercano por arriva
                            if (timeDown == 1000 || timeDown > ritmoGhost)
                            {
								timeDown = ritmoGhost;
							}
						}
					}
				}
			}

		}
		
		
		// Shows at most two popups, one for each side, and only for sides where a ghost was found.
		if (timeUp != -1f) {
			StartCoroutine(ShowTimeDifference(r, timeUp, timeRacer));	
		}
		if (timeDown != 1000) {
			StartCoroutine(ShowTimeDifference(r, timeDown, timeRacer));
		}
	}
	
	/// <summary>
	/// Runs only between the start and end of the game; the clock source follows ghostPerLap,
	/// matching the times compared at checkpoints.
	/// </summary>
	public override void LateUpdate(){

		if(!gameEnd && gameStart){

                base.LateUpdate();
                
                for(int i=0;i<GRData.numPlayers;i++){
				if (RacerManager.Instance.racers.Count > 0){
					if(((GhostTournamentData)GRData).ghostPerLap){
                        chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTimeLap());
                    }else{
                        chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTime());
                    }	
				}
			}

			//aquí se activara el ghost o no.
			Racer racer = RacerManager.Instance.racers [0];
			
			// Only racers[0] is checked. Once its time passes maxTimeValidGhost, capture stops for
			// the rest of the race and the flag is never cleared.
			if (!timeGhostExceeded) {
				
				float timeRacer;
				if (((GhostTournamentData)GRData).ghostPerLap) {
					timeRacer = racer.getTimeLap ();
				} else {
					timeRacer = racer.getTime ();
				}
				
				if (timeRacer > ((GhostTournamentData)GRData).maxTimeValidGhost) {
					rac_player.bCaptureAvaliable = false;
					timeGhostExceeded = true;
					Debug.Log("$$$$$$$$$$$$$ TIME GHOST EXCEEDED $$$$$$$$$$$$$$");
				}
			}
		}
	}
	
	public override void MetaPass(Racer r){
		if (!gameEnd) {
			
			// The lap is counted before anything else, so every getLap below is the lap now
			// starting.
			r.addLap ();
			timesPerLap.Add (r.getTimeLap());
			float bestRecordTimeBeforeChecking = GetBestRecordTime ();
			CalculateDifferenceTimeWithGhost(r, true);
            
            // AI racers only get their lap counted and, on open tracks, the teleport.
            if (!r.isIA ()) {

				// In per-lap mode each lap is a separate attempt. A new best lap stores the
				// record, updates the target and pushes the captured ghost. The lap timer and all
				// rival ghosts are then reset, so the next lap races them from the start.
				if(((GhostTournamentData)GRData).ghostPerLap){
					bool newRecord=r.setBestTime();
					int ID = r.getID();
					if(newRecord){
						PlayerPrefs.SetFloat ("GhostRecordUser", r.getBestTime());
						bestTimeGUI2[ID].SetTime(r.getBestTime());
						StartCoroutine (ShowMessage (LanguageManager.Instance.getText(103), 0.0f, 2, r, true));
						
						if(SceneManager.Instance.isDalremexEditor()){
							rac_player.updateGhostTournament (true);
						}else{
							rac_player.updateGhostTournament (false);
						}
						
						rac_player.resetTimer();
					}	
					r.setTimeLap(0f);
					foreach(RigidAnimationLauncher ral in rals)
						ral.resetGhost();
					
					// With numLaps 3, crossing the line after the third lap makes getLap 4, which
					// ends the race.
					if(r.getLap()<=((GhostTournamentData)GRData).numLaps) {
						// Replays the lap animation only when the displayed number actually
						// changes.
						if(numLapsGUI[ID].text != r.getLap().ToString()){
							numLapsGUI[ID].GetComponent<TextLapAnimation>().resetAnim();
						}
						numLapsGUI[ID].text = r.getLap().ToString();
					}else{
						r.endRace();
						EndGame(8, true);
					}
				}else{
					int ID = r.getID();
					bool recordNewStage = r.setBestTimeStage();//there's no point on updating the SDK and gamedonia 
					r.setTimeLap(0f);

					if(r.getLap()<= ((GhostTournamentData)GRData).numLaps) {
						if(numLapsGUI[ID].text != r.getLap().ToString()){
							numLapsGUI[ID].GetComponent<TextLapAnimation>().resetAnim();
						}

						numLapsGUI[ID].text = r.getLap().ToString();

						// The final-lap message appears only on multi-lap races, when the last lap
						// begins.
						if(r.getLap()==GRData.numLaps && GRData.numLaps>1){
							StartCoroutine(ShowMessage(LanguageManager.Instance.getText(185), 0.0f, 2, r,true));					
						}
					}else{
						
                        // A best time of -1 means there is no previous best, so any finished race
                        // time becomes the record.
                        if(r.getBestTime()==-1 || r.getTime ()<r.getBestTime()){
                            StartCoroutine (ShowMessage (LanguageManager.Instance.getText(103), 0.0f, 2, r, true));
                            
                            r.setBestTime(r.getTime ());
			                r.setBestTimeStage(r.getTime ());
                            bestTimeGUI2[ID].SetTime(r.getBestTime());
                            PlayerPrefs.SetFloat ("GhostRecordUser", r.getBestTime());
                        
                            if(SceneManager.Instance.isDalremexEditor()){
                                rac_player.updateGhostTournament (true);
                            }else{
                                rac_player.updateGhostTournament (false);
                            }
                            
                            rac_player.resetTimer();
                            rac_player.bCaptureAvaliable=false;
                            if (this.WTM)
                            {
                                // NewRecord receives the captured ghost and whether the run stayed
                                // within the time limit with no invalidated lap.
                                WTM.NewRecord(this.rac_player, r,(!timeGhostExceeded));
                            }
                        }else{
                            // Without a new record, the race returns to the weekly tournament menu
                            // after 3.
                            StartCoroutine (ReturnMenuWeeklyTournament (3, false));
                        }
						// EndGame runs in both outcomes; capture is stopped again and the racer is
						// marked finished.
						EndGame(8, true);
						rac_player.bCaptureAvaliable=false;
						r.endRace();
					}
				}
			}
			
			// On open tracks every racer, AI included, is teleported after each finish-line
			// crossing.
			if(TracksManager.Instance.isOpen()){
				r.getVehicle().GetComponent<CarSimpleController>().metaTeleport();
			}
            
		}
	}
	
	public override void EndGame(int timeMenu, bool finished= false){
		base.EndGame (8, finished);
		
		Racer r = RacerManager.Instance.racers[0];
		
		bool lastRecord = false;
		
		if(bGhostAvaliable && r.getBestTime() <= ghostTime && r.getBestTime()!=-1)
			lastRecord = true;
			
			
		// A best time of -1 (none yet) or 0 is not written to the XML.
		if (r.getBestTime () > 0)
			SaveRecordTimeXML ( r.getBestTime());

		// Setting gameEnd stops the LateUpdate clock work and makes later MetaPass calls do
		// nothing.
		gameEnd = true;
		RacerManager.Instance.enableRacers (false);

		if(finished){

			StartCoroutine (AudioManager.Instance.EndRace(true));
			StartCoroutine(ShowMessage(LanguageManager.Instance.getText(98),2.0f,2,RacerManager.Instance.racers[0]));

			
			Level l = LevelsManager.Instance.getLevelSelected ();

			// Online match circuits do nothing more here. Other levels return to the menu after 6,
			// unless the selected level is a TournamentMatchLevel.
			if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {

			} else {


				if (!(l is TournamentMatchLevel)) {
					StartCoroutine (ReturnMenu (6));
				}

			}


		}
    }
	
	public override void InvalidateLap(Racer r){ 
		
		// The message shows only on the first invalidation, because the flag is cleared right
		// after.
		if (bGhostAvaliable) {

			StartCoroutine(ShowMessage(LanguageManager.Instance.getText(184),0,2,r)); 
		}	

        bGhostAvaliable = false;
		rac_player.bCaptureAvaliable = false;
        // Marks the ghost as exceeded, so NewRecord later reports it as not valid.
        timeGhostExceeded = true;
	}

	/// <summary>
	/// Waits 0.1 seconds, then writes the absolute gap into the popup chosen by whether the ghost
	/// was slower or equal, or faster.
	/// </summary>
	public IEnumerator ShowTimeDifference(Racer racer, float timeCompare, float timeRacer){		
		yield return new WaitForSeconds (0.1f);

		// If a "not found" value reaches here, twice the racer time is used instead, so the gap
		// shown equals the racer time.
		if(timeCompare == 9999 || timeCompare == 1000){
			timeCompare = timeRacer*2;
		}
		float diffTime = Mathf.Abs (timeCompare-timeRacer);
		
		TextMesh tmesh;
		if(timeCompare>=timeRacer){
			tmesh = timerCheckpointListDown [racer.getID()];			
		}else{
			tmesh = timerCheckpointListUp [racer.getID()];
		}
		
		
		// Turning the popup root off and on again restarts it even when it is already showing.
		tmesh.transform.parent.parent.gameObject.SetActive (false);
		tmesh.transform.parent.parent.gameObject.SetActive (true);
		
		tmesh.transform.parent.parent.GetComponent<TimerAlive>().setTimer(2);
		
		int mil = 0;
		// Example: a gap of 75.437 gives minutes 1, seconds 15 and hundredths 43, shown as
		// "01:15:43". A gap of 4.2 has no minutes part and shows "04:20".
		int minutes = Mathf.FloorToInt (diffTime / 60F);
		int seconds = Mathf.FloorToInt (diffTime - minutes * 60);
		mil = Mathf.FloorToInt ((diffTime - minutes * 60 - seconds) * 100);
		
		string minutesT = string.Empty;
		
		if (minutes > 0) {
			minutesT = string.Format ("{0:00}", minutes)+":";
		} 
		
		string sSec =  string.Format ("{0:00}", seconds)+":";

		//aquí se seteará el tiempo al textmesh

		tmesh.text = string.Empty;
		// The "-" prefix marks a ghost that was slower or equal, meaning the racer is ahead of it.
		if(timeCompare>=timeRacer){
				tmesh.text = "-";
		}
		tmesh.text += minutesT+sSec+string.Format("{0:00}", mil);

	}

	/// <summary>
	/// Both branches fill in the target time and call SetLapRewards for laps 1 to 4. Online match
	/// circuits add win/lose info; other modes hide both banners and offer Restart. User XML is
	/// written and the finish analytics event is sent in every case.
	/// </summary>
	public override void GetRewards(Racer r, Transform finishmenu)
	{
		Transform rewards = finishmenu.FindChild ("Rewards");

		if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {
			
			string diferencia = string.Empty;

			SetGhostTimeRewards (r,rewards);

			for(int i = 1; i<5;i++){

				SetLapRewards (r,i,rewards);

			}

			SetWinLoseInfo (r, rewards);
			SetCircuitAndPlayerInfo (rewards,true);
		} else {
		
			SetGhostTimeRewards (r,rewards);
			
			for(int i = 1; i<5;i++){
				
				SetLapRewards (r,i,rewards);
				
			}

			// Either slot manager being active selects the offline layout; only when neither is
			// active does it use the online one.
			if(CircuitSlotManager.Instance.b){
				SetCircuitAndPlayerInfo (rewards,false);
			}else if (LevelsManager.Instance.b){
				SetCircuitAndPlayerInfo (rewards,false);
			}else{
				SetCircuitAndPlayerInfo (rewards,true);
			}
			
			Transform finishmenuquad = rewards.parent.FindChild ("FinishMenuQuad");
			finishmenuquad.FindChild ("Winner").gameObject.SetActive (false);
			finishmenuquad.FindChild ("Loser").gameObject.SetActive (false);
			
			rewards.parent.FindChild ("Restart").gameObject.SetActive (true);
			rewards.parent.FindChild ("Revenge").gameObject.SetActive (false);
		}
		
		UserInfoManager.Instance.CreateXML();
		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().finishRace ();
		
	}

	/// <summary>
	/// A win needs the stored target to be strictly greater than the racer's best stage time, so a
	/// tie counts as a loss. Revenge is offered only on online match circuits.
	/// </summary>
	private void SetWinLoseInfo(Racer r, Transform rewards){
		
		float time = r.getBestTimeStage();

		Transform finishmenuquad = rewards.parent.FindChild ("FinishMenuQuad");

		if (initialGhostTime > time) {
			finishmenuquad.FindChild ("Winner").gameObject.SetActive (true);
			finishmenuquad.FindChild ("Loser").gameObject.SetActive (false);
			
			rewards.parent.FindChild ("Restart").gameObject.SetActive (false);
			rewards.parent.FindChild ("Revenge").gameObject.SetActive (false);
		} else {
			finishmenuquad.FindChild ("Winner").gameObject.SetActive (false);
			finishmenuquad.FindChild ("Loser").gameObject.SetActive (true);

			if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit){
				rewards.parent.FindChild ("Restart").gameObject.SetActive (false);
				rewards.parent.FindChild ("Revenge").gameObject.SetActive (true);
			}else{
				rewards.parent.FindChild ("Restart").gameObject.SetActive (true);
				rewards.parent.FindChild ("Revenge").gameObject.SetActive (false);
			}
		}
		
	}

	/// <summary>
	/// With online true, match circuits take the creator ID and name from the online circuit and
	/// load a profile picture, while circuit-slot mode uses that slot's names. With online false,
	/// the circuit-slot names are shown only when LevelsManager.b is false. Label text 408 prefixes
	/// the circuit name.
	/// </summary>
	private void SetCircuitAndPlayerInfo(Transform rewards, bool online = true){
		
		Transform finishmenuquad = rewards.parent.FindChild ("FinishMenuQuad");

		//format avatar circuito
		if (online) {
			//si es un evento del Online, editores, circuitos diarios , etc..

			if(OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit){
				finishmenuquad.FindChild ("Environment").gameObject.SetActive (false);
			
				Transform photo = rewards.parent.FindChild ("PhotoMark");
				string user_id = OnlineSlotManager.Instance.onlineCircuit.idCreatorUser;
				string circuitname = OnlineSlotManager.Instance.onlineCircuit.circuitname;
				string username = OnlineSlotManager.Instance.getCircuitSlot (-1).getCreatorName ();
				
				photo.FindChild ("PhotoMarkQuad").GetChild (0).GetComponent<TextMesh> ().text = username.ToUpper ();

				rewards.parent.FindChild ("LineIzq").GetChild (0).GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (408)+": "+circuitname.ToUpper ();
				photo.GetComponent<FacebookPic> ().SetFacebookPicFromDB (user_id, photo.FindChild ("PhotoMarkQuad").FindChild ("UserName").GetComponent<TextMesh>(), true, photo.FindChild ("FacebookIcon").gameObject, 130, 130);

			} else if(CircuitSlotManager.Instance.b) {
				
				Transform photo = rewards.parent.FindChild ("PhotoMark");
				photo.gameObject.SetActive (true);
				rewards.parent.FindChild ("LineIzq").gameObject.SetActive (true);
				finishmenuquad.FindChild ("Environment").gameObject.SetActive (false);
				
				string username = OnlineSlotManager.Instance.getCircuitSlot(-1).getCreatorName ();
				string circuitname = OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName ();
				
				string username2 = circuitname + "\n" + username;
				
				photo.FindChild ("PhotoMarkQuad").GetChild (0).GetComponent<TextMesh> ().text = username.ToUpper();
				rewards.parent.FindChild ("LineIzq").GetChild (0).GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (408)+": "+circuitname.ToUpper();

			}
			
		} else {
			
			if(!LevelsManager.Instance.b){//CIRCUITO NORMAL SIN USER ID
				Transform photo = rewards.parent.FindChild ("PhotoMark");
				photo.gameObject.SetActive (true);
				rewards.parent.FindChild ("LineIzq").gameObject.SetActive (true);
				finishmenuquad.FindChild ("Environment").gameObject.SetActive (false);
				
				string username = CircuitSlotManager.Instance.getCircuitSlot(-1).getCreatorName().ToUpper();
				string circuitname = CircuitSlotManager.Instance.getCircuitSlot(-1).getCircuitName().ToUpper();
				
				string username2 = circuitname + "\n" + username;
				
				photo.FindChild ("PhotoMarkQuad").GetChild (0).GetComponent<TextMesh> ().text = username.ToUpper();
				rewards.parent.FindChild ("LineIzq").GetChild (0).GetChild (0).GetComponent<TextMesh> ().text = LanguageManager.Instance.getText (408)+": "+circuitname.ToUpper();
			}
		}
	}
	
	public void SetLapRewards(Racer r, int lap, Transform rewards){

	}

	/// <summary>
	/// The target shown is initialGhostTime as read at race start. The points rows are hidden until
	/// a successful win reply has set FinalScore.
	/// </summary>
	public void SetGhostTimeRewards(Racer r, Transform rewards){

		rewards =rewards.FindChild("RewardsQuad");
		
		TextMesh Lap = rewards.FindChild ("TargetTime").GetComponent<TextMesh>();
		Lap.text = Utilities.transformTime(initialGhostTime,true);
		if (FinalScore == 0) {
			rewards.FindChild("Points").gameObject.SetActive(false);
			rewards.FindChild("PointsTitle").gameObject.SetActive(false);
		}
		else {
			rewards.FindChild("Points").GetComponent<TextMesh>().text = FinalScore.ToString();
		}
	}

	/// <summary>
	/// Convert.ToInt32 rounds the score to the nearest integer, and halves go to even, so 12.5
	/// becomes 12.
	/// </summary>
	public void WinMatchOnline(float time, float score){
		StartCoroutine(winMatch(time, Convert.ToInt32(score)));
	}

	public void LoseMatch(float time){
		StartCoroutine(losematch(time));
	}
	
	/// <summary>
	/// Posts only when logged in; otherwise it shows the connection error. The hash is an MD5 of
	/// the player ID, creator ID, time string and circuit name joined in that order, and the time
	/// string is the same one sent in the form.
	/// </summary>
	private IEnumerator losematch(double time)
	{
		LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
		
		if (LUM.isLoggedIn())
		{
			WWWForm form = new WWWForm();
			form.AddField("me_id", GamedoniaFunctionsManager.myID);
			form.AddField("user_id", OnlineSlotManager.Instance.GetCircuitData().idCreatorUser);
			form.AddField("record",time.ToString());
			form.AddField("circuit_id",OnlineSlotManager.Instance.getCircuitSlot (-1).getCircuitName ());
			
			string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.GetCircuitData().idCreatorUser + time.ToString() + OnlineSlotManager.Instance.getCircuitSlot (-1).getCircuitName());
			form.AddField("hash", hash);
			
			WWW www = new WWW(GamedoniaFunctionsManager._LOSEMATCH, form);
			yield return www;
			Parselosematch(www);
			
			
		}
		else
		{
			OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
		}

	}
	
	/// <summary>
	/// Shows the connection error on a transport error, or when the reply is not both success "1"
	/// and error other than "1". A null parse result does nothing. On success it schedules a return
	/// to the online league view with bWin false.
	/// </summary>
	private void Parselosematch(WWW www)
	{
		
		if (!string.IsNullOrEmpty(www.error))
		{
			
			OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
			Debug.LogError(www.error);
		}
		else
		{
			Dictionary<string, object> data = (Dictionary<string, object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text);//Json
			
			if (data != null)
			{
				bool success = (data["success"].ToString() == "1") ? true : false;
				bool error = (data["error"].ToString() == "1") ? true : false;
				if (!success && error)
				{
					string error_msg = data["error_msg"].ToString();
					Debug.LogError(error_msg);
					OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
				}
				else if (success && !error)
				{

					StartCoroutine(ReturnMenu(6));

					ProgressionManager.Instance.setNextScene("OnlineLeagueSlotView");
					ProgressionManager.Instance.bWin = false;
					ProgressionManager.Instance.levelName = "energy";
				}
				else
				{
					OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
				}
				
				
			}
		}
	}



	private IEnumerator winMatch(float time, int score)
	{

		LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
		
		if (LUM.isLoggedIn())
		{
			WWWForm form = new WWWForm();
			form.AddField("me_id", GamedoniaFunctionsManager.myID);
			form.AddField("user_id", OnlineSlotManager.Instance.GetCircuitData().idCreatorUser);
			form.AddField("score", score.ToString());
			form.AddField("record",time.ToString());
			form.AddField("circuit_id",OnlineSlotManager.Instance.getCircuitSlot (-1).getCircuitName ());
			
			// Same as the loss hash, except the score string goes between the creator ID and the
			// time.
			string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.GetCircuitData().idCreatorUser + score.ToString() + time.ToString() + OnlineSlotManager.Instance.getCircuitSlot (-1).getCircuitName());
			form.AddField("hash", hash);
			
			WWW www = new WWW(GamedoniaFunctionsManager._WINMATCH, form);
			yield return www;
			ParsewinMatch(www,time);
			
			
		}
		else
		{
			OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
		}

	}
	
	/// <summary>
	/// A null reply shows the connection error here. On success the score comes from the reply, not
	/// from the value sent, and goes into FinalScore for the rewards screen.
	/// </summary>
	private void ParsewinMatch(WWW www,float time)
	{
		
		if (!string.IsNullOrEmpty(www.error))
		{
			
			OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
			Debug.LogError(www.error);
		}
		else
		{
			Dictionary<string, object> data = (Dictionary<string, object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text);//Json
			
			if (data != null)
			{
				bool success = (data["success"].ToString() == "1") ? true : false;
				bool error = (data["error"].ToString() == "1") ? true : false;
				if (!success && error)
				{
					string error_msg = data["error_msg"].ToString();
					Debug.LogError(error_msg);
					OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
				}
				else if (success && !error)
				{
					
					//data
					Dictionary<string, object> ddata = (Dictionary<string, object>)data["data"];
					int score =  Convert.ToInt32(ddata ["score"]);
					
					FinalScore = score;
					
					OnlineCircuitSlot circuit = OnlineSlotManager.Instance.onlineCircuit; //EL CIRCUITO DEL WEB SERVICE
					//Es el mismo que el que ha ganado y el que tenemos en memoria
					//Es el circuito actual
					
					circuit.win = true; 
					circuit.winscore = FinalScore;
					circuit.wintime = time;
					
					// The circuit's world record only ever goes down.
					if(time < circuit.worldRecord)
						circuit.worldRecord = time;
					
					StartCoroutine(ReturnMenu(6));
					
					ProgressionManager.Instance.setNextScene("OnlineLeagueSlotView");
					
					ProgressionManager.Instance.levelName = "energy";
					
					
					ProgressionManager.Instance.bWin = true;

					// Counts the win locally, then pushes FinalScore to the leaderboard and
					// completes the achievement.
					UserInfoManager.Instance.GetPlayerInfo().numCosmoramaWins++;
					
					int newScore = FinalScore;
					
					SceneManager.Instance.socialPlay.UpdateLeaderboardScore (SceneManager.Instance.socialPlay._LEAD_HISTORIC_LEAGUE, FinalScore,false);
					
					SceneManager.Instance.socialPlay.UpdateAchievementProgress (SceneManager.Instance.socialPlay._ONLINELEAGUEWIN_1, 100d);

					
				}
				
			}else{
				OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();

			}
		}
	}
}
