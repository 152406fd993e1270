/*
 * Runs a survival race in which each player has a countdown that drains every frame and is topped
 * up on checkpoint passes. A player whose countdown reaches zero is ended as a loss, and one who
 * uses up the remaining objective count is ended as a win. Awake fills the per-player lists from
 * GRData and Start binds the HUD meshes in the same index order, so both must run before
 * LateUpdate, which reads them by player number. CheckpointPass and MetaPass decrement the
 * objective count, per checkpoint or per lap as the data selects. GetRewards then adds up the coin
 * frames from the final countdown and checkpoint tally.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurvivalTime : GameRules
{
	#region PUBLIC VARIABLES
	//GUI
	public TextMesh eliminationTimeGUI;
	#endregion
	
	#region PRIVATE VARIABLES
	/// <summary>
	/// Counts PlayerEnd calls; the game is ended only once this equals GRData.numPlayers.
	/// </summary>
	private int numPlayersEnd = 0;
	/// <summary>
	/// Bonus seconds per checkpoint pass. It starts at plusTimePerCheckpoint and shrinks by
	/// timeLessPerLap percent on every MetaPass, e.g. 5 with 10 percent gives 4.5, then 4.05.
	/// </summary>
	private float actualPlusTimePerLap;
	//Player variables
	private List<float> actualTime = new List<float>();
	/// <summary>
	/// Objectives left per player, starting at numLaps and counted down per checkpoint or per lap
	/// depending on perLap.
	/// </summary>
	private List<int> actualNumCheckpoints = new List<int>();
	/// <summary>
	/// Counts accepted checkpoint passes; BonusTimeCheckpoint pays 5 coins for each when the player
	/// was eliminated.
	/// </summary>
	private List<int> checkpointsPassed = new List<int>();

	private List<TextMesh> eliminationTimeGUIList = new List<TextMesh>();
	private List<TextMesh> numCheckpointsGUIList = new List<TextMesh>();
	private List<TextMesh> totalCheckpointsGUIList = new List<TextMesh>();
	
	protected List <VelocityGUI> velocityGUI = new List <VelocityGUI>();
	protected List <RecordTimer> bestTimeGUI = new List <RecordTimer>();
	protected List <RecordTimer> chronoGUI = new List <RecordTimer>();
	/// <summary>
	/// These three meshes show whole seconds, hundredths and the separator of the countdown, and
	/// are always recoloured together.
	/// </summary>
	protected List<TextMesh> timeLapList = new List<TextMesh>();
	protected List<TextMesh> timeLapList2 = new List<TextMesh>();
	protected List<TextMesh> timeLapListSeparacion = new List<TextMesh>();

	/// <summary>
	/// prevSec and nextSec hold last frame's and this frame's seconds text; only a change between
	/// them plays a tick sound, so it sounds once per second rather than every frame.
	/// </summary>
	private string prevSec = string.Empty;
	private string nextSec = string.Empty;
	#endregion

	#region PUBLIC METHODS
	public override void Awake()
	{
		base.Awake();

		RacerManager.Instance.setNumRacers(GRData.numPlayers);

		for(int i=0; i<GRData.numPlayers; i++)
		{
			// The cast requires GRData to be a SurvivalTimeData; any other type throws
			// InvalidCastException here.
			actualTime.Add(((SurvivalTimeData)GRData).initialTime);
			actualNumCheckpoints.Add(GRData.numLaps);
			checkpointsPassed.Add(0);
		}

		RacerManager.Instance.startRacers(null, null, null);

		actualPlusTimePerLap = ((SurvivalTimeData)GRData).plusTimePerCheckpoint;
	}
	protected override void Start()
	{
		base.Start();

		Level lActual = LevelsManager.Instance.getLevelSelected();
		// -1 stands for no stored record and stays so in the tutorial or for levels whose type
		// string is not "LEVEL"; MetaPass compares against -1 to suppress the new-record message
		// on a first record.
		float record = -1f;

		if(!LevelsManager.Instance.tutorial && lActual.GetType().ToUpper() == "LEVEL")
			record = UserInfoManager.Instance.GetLevelUser(LevelsManager.Instance.getLevelSelected().getUniqueName()).timeRecord;

		for (int i=0; i<GRData.numPlayers; i++)
		{
			//GUI Elimiation Time		
			eliminationTimeGUIList.Add(HUDList[i].transform.FindChild("Right").FindChild("CountDown").GetChild(0).FindChild("CountDown").GetComponent<TextMesh>());
			eliminationTimeGUIList[i].text = actualTime[i].ToString();
			
			//GUI Num Checkpoints
			numCheckpointsGUIList.Add(HUDList[i].transform.FindChild("Left").FindChild("Checkpoints").GetChild(0).FindChild("Checkpoints").GetComponent<TextMesh>());
			numCheckpointsGUIList[i].text = actualNumCheckpoints[i].ToString();
			
			//GUI Total Checkpoints
			totalCheckpointsGUIList.Add(HUDList[i].transform.FindChild("Left").FindChild("Checkpoints").FindChild("TotalCheckpoints").GetChild(0).GetChild(0).GetComponent<TextMesh>());
			// Both labels start at numLaps, but only the current-count label is updated later.
			totalCheckpointsGUIList[i].text = actualNumCheckpoints[i].ToString();

			//GUI RecordTimer
			RecordTimer record_temp = HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record").GetComponent<RecordTimer>();
			record_temp.SetTime(record);
			bestTimeGUI.Add(record_temp);
			RacerManager.Instance.racers[i].setBestTime(record);
			
			//GUI Chrono
			chronoGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetComponent<RecordTimer>());
			chronoGUI[i].SetTime(0f);
			
			//GUI Velocimetro
			velocityGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Speed").GetComponent<VelocityGUI>());
			velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());

			timeLapList.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).FindChild("TimeLap").GetComponent<TextMesh>());
			timeLapList2.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).FindChild("TimeLap2").GetComponent<TextMesh>());
			timeLapListSeparacion.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).FindChild("Separacion").GetComponent<TextMesh>());

		}
	}
	public override void LateUpdate()
	{
		if(gameStart)
		{			
			if(!gameEnd)
			{
				for (int i=0; i<GRData.numPlayers; i++)
				{
					Racer r = RacerManager.Instance.getRacer (i);

					// An eliminated player's chrono stops being updated, so it freezes at its last
					// value.
					if(!r.isEliminated())
						chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTimeLap());

					
					// Turbo, finishing or elimination pauses the drain.
					if(!r.isEliminated() && !r.isFinished () && !r.OnTurbo())
					{
						actualTime[i] -= Time.deltaTime;


						// Clamping to zero keeps the display from going negative before the losing
						// path of PlayerEnd runs.
						if(actualTime[i] < 0f)
						{
							actualTime[i] = 0f;
							PlayerEnd(r, false);
						}
						
						// Truncation toward zero, e.g. 9.8 shows "9".
						eliminationTimeGUIList[i].text = ((int)(actualTime[i])).ToString();
					}
					


					// This display block runs for every player each frame, whatever the racer's
					// state.
					float element = actualTime[i];
					float rounded = Mathf.Floor(element);
					// Minutes are dropped: 73.46 floors to 73, and 73 % 60 gives "13".
					nextSec = string.Format("{0:00}", (Mathf.Floor(rounded) % 60 ) );

					// Turbo colour wins first, then the critical colour below 10 seconds, then the
					// normal one; only the last two play a tick.
					if(r.OnTurbo())
					{
						timeLapList[i].color = new Color(114f/255f, 216f/255f, 15f/255f);
						timeLapList2[i].color = new Color(114f/255f, 216f/255f, 15f/255f);
						timeLapListSeparacion[i].color = new Color(114f/255f, 216f/255f, 15f/255f);
					}
					else if(actualTime[i] < 10)
					{
						timeLapList[i].color = new Color(160f/255f, 45f/255f, 42f/255f);
						timeLapList2[i].color = new Color(160f/255f, 45f/255f, 42f/255f);
						timeLapListSeparacion[i].color = new Color(160f/255f, 45f/255f, 42f/255f);
						if(prevSec != nextSec)
							AudioManager.Instance.playFX(AudioManager.EventsType.CountDownCritical);
					}
					else
					{
						timeLapList[i].color = new Color(224f/255f, 242f/255f, 1f);
						timeLapList2[i].color = new Color(224f/255f, 242f/255f, 1f);
						timeLapListSeparacion[i].color = new Color(224f/255f, 242f/255f, 1f);
						if(prevSec != nextSec)
							AudioManager.Instance.playFX(AudioManager.EventsType.CountDown);
					}

					if (!timeLapList[i].transform.parent.parent.gameObject.activeSelf)
					{
						timeLapList[i].transform.parent.parent.gameObject.SetActive(true);
					}
					// setTimer(1f) is called on every running frame for this group, after
					// reactivating it if it was hidden.
					timeLapList[i].transform.parent.parent.gameObject.GetComponent<TimerAlive>().setTimer(1f);
					timeLapList[i].text = nextSec;

					// prevSec is updated only after both sound checks above, so they compare
					// against last frame's value.
					if(prevSec != nextSec)
						prevSec = nextSec;


					// Hundredths of the countdown, e.g. 73.46 * 100 = 7346, and 7346 % 100 gives
					// "46".
					string miliSegundos = string.Format("{0:00}", Mathf.Floor((element * 100) % 100));
					timeLapList2[i].text = miliSegundos;


				}
				
			}
		}
	}

	/// <summary>
	/// b true is the objective-complete win path and b false the countdown-expired loss path; both
	/// count toward numPlayersEnd and call endRace.
	/// </summary>
	private void PlayerEnd(Racer r, bool b)
	{
		int id = r.getID();
		numPlayersEnd++;
		r.endRace ();

		if (!r.isEliminated ()) {
			StartCoroutine (ShowMessage (LanguageManager.Instance.getText (98), 2f, 2f, r, true));
		}

		if (b) {
			StartCoroutine (AudioManager.Instance.EndRace (true));
			StartCoroutine (ShowMessage (LanguageManager.Instance.getText (99), 4f, 2f, r, true));
			selectContinuetArrows ();
			// A win adds to the stored win counter and sets win for the base rules.
			UserInfoManager.Instance.GetPlayerInfo ().numCosmoramaWins++;
			win = true;
		} else {
			StartCoroutine (AudioManager.Instance.EndRace (false));

			// The loss message uses a 4 second delay for a racer not yet eliminated and 2 seconds
			// otherwise; EliminateRacer then runs.
			if (!r.isEliminated ()) {
				StartCoroutine (ShowMessage (LanguageManager.Instance.getText (409), 4f, 2f, r, true));
			} else {
				StartCoroutine (ShowMessage (LanguageManager.Instance.getText (409), 2f, 2f, r, true));
			}
			StartCoroutine (EliminateRacer (r));
		}
		

		// Only after every player has ended is the record saved, from the last ending racer's best
		// time, and the game finished with 6.
		if(numPlayersEnd == GRData.numPlayers)
		{
			SaveRecordTimeXML(r.getBestTime());
			EndGame(6, true);
			r.endRace ();
		}
	}
	public override void CheckpointPass(Racer r, bool meta=false)
	{
		int id = r.getID();

		// A pass while getLap() is 1 and getNumTriggers() is 0 adds no time and changes no
		// counter.
		if(r.getLap() != 1 || r.getNumTriggers() != 0)
		{

			if(!gameEnd)
			{
				// The bonus is added even for finished or eliminated racers while the game runs;
				// the popup appears only for a positive bonus.
				actualTime[id] += actualPlusTimePerLap;

				if(actualPlusTimePerLap > 0f)
					StartCoroutine(ShowMessage("+ " + actualPlusTimePerLap.ToString(), 0f, 2f, r, true));
				
				//Mostrar que cada vez va a menos
				if(!((SurvivalTimeData)GRData).perLap)
				{
					if(!r.isFinished() &&  !r.isEliminated())
					{
						// Pre-decrement yields the new count, e.g. 3 becomes 2; reaching 0 or less
						// ends the player only when finishWithObj is set.
						int numActual = --actualNumCheckpoints[id];
						numCheckpointsGUIList[id].text = numActual.ToString();
						
						if(GRData.finishWithObj && numActual <= 0)
						{
							PlayerEnd (r, true);
						}
					}
				}
				
				// Counted on every accepted pass, whichever perLap mode is active.
				checkpointsPassed[id]++;
			}
		}

	}
	public override void MetaPass(Racer r)
	{
		r.addLap ();

		//Record time
		float old_time = r.getBestTime ();
		// old_time is read before setBestTime so that a previous -1 marks a first record and skips
		// the message.
		bool newRecord = r.setBestTime ();

		if(!r.isIA())
		{
			int id = r.getID();
			if(newRecord)
			{
				//GUI Record time
				bestTimeGUI[r.getID()].SetTime(r.getTimeLap());
				if (old_time != -1f)
				{
					StartCoroutine(ShowMessage(LanguageManager.Instance.getText(60), 0f, 2f, r, true));
					r.newRecord = true;
				}
			}
		}
		r.setTimeLap(0f);

		if(((SurvivalTimeData)GRData).perLap)
		{
			int id = r.getID();
			// In per-lap mode the count drops on every meta pass; only the PlayerEnd call is
			// guarded by the racer's state.
			int numActual = --actualNumCheckpoints[id];
			numCheckpointsGUIList[id].text = numActual.ToString();
			
			if(!r.isFinished () && !r.isEliminated() && GRData.finishWithObj && numActual <= 0)
			{
				PlayerEnd (r, true);
			}
		}

		// Percentage decay, e.g. bonus 4 with timeLessPerLap 25 becomes 4 - 1 = 3.
		actualPlusTimePerLap -= actualPlusTimePerLap * ((SurvivalTimeData)GRData).timeLessPerLap / 100f;
		if(TracksManager.Instance.isOpen())
		{
			r.getVehicle().GetComponent<CarSimpleController>().metaTeleport();
		}
	}
	public override void EndGame(int timeMenu, bool finished=false)
	{
		// The gameEnd check makes repeat calls do nothing; daily challenges return through their
		// own menu coroutine.
		if(!gameEnd)
		{
			base.EndGame(timeMenu, finished);
			RacerManager.Instance.enableRacers(false);
			if(finished)
			{
				Level lActual = LevelsManager.Instance.getLevelSelected();
				if(lActual is LevelDailyChallenge)
				{
					StartCoroutine(ReturnMenuDailyChallenge(timeMenu));
				}
				else
				{
					StartCoroutine(ReturnMenu(timeMenu));
				}
			}
		}
	}
	public override int RewardsLevelCompleted(Racer r, Transform rewards)
	{		
		int rank = r.getRank ();
		int coins;
		Transform bg2 = rewards.FindChild ("BonusFrame2");
		ButtonScriptQuad bq2 = bg2.GetChild (0).GetComponent<ButtonScriptQuad> ();
		TextMesh coinBonus = bg2.FindChild ("CoinIcon").GetChild (0).GetChild (0).GetComponent<TextMesh> ();
		BonusFrame frame = bg2.GetComponent<BonusFrame>();

		// A survivor gets 100 coins; elimination gives 0 and clears perfectRace.
		if(!r.isEliminated())
		{
			coins = 100;
			frame.SetValues(coinBonus, bq2, true, coins);
		}
		else
		{		
			coins = 0;
			frame.SetValues(coinBonus, bq2, false, coins);
			perfectRace = false;
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(frame);

		return coins;
	}
	public override int RewardsLevelCompletedFirsTime(Racer r, Transform rewards)
	{		
		string idLevel = LevelsManager.Instance.getLevelSelected().getUniqueName();
		int rank = r.getRank ();
		int coins = 0;
		int pos = UserInfoManager.Instance.GetLevelUser(idLevel).pos;


		//Textos botones
		Transform finishmenu = rewards.parent;
		TextMesh bestlap = finishmenu.FindChild ("FinishMenuQuad").GetChild (1).GetComponent<TextMesh> ();

		if(!r.isEliminated())
		{
			GameObject medal = finishmenu.GetChild(0).gameObject;
			//PONER LA MEDALLA QUE TOQUE UI
			StartCoroutine(ShowMedal(medal, 1f));
			
			//Primera posicion, desbloqueas siguiente nivel
			rank = 0;
			
			// The 200 coin bonus is paid only to a survivor whose stored level position is -1.
			if(pos == -1)
			{
				coins = 200;
			}

			//CTA I
			bestlap.text = LanguageManager.Instance.getText(238);
			//CTA I
		} else {
			//CTA J
			bestlap.text = LanguageManager.Instance.getText(239);
			//CTA J
			perfectRace = false;
		}
		
		//INFORMACION
		Level lActual = LevelsManager.Instance.getLevelSelected();
		
		//UI EnvironmentText
		TextMesh environmentText = finishmenu.FindChild ("FinishMenuQuad").FindChild ("Environment").GetComponent<TextMesh> ();
		string i = LanguageManager.Instance.getText (82) + "   " +
				 lActual.getSectorID ();
		string j = lActual.getId ().ToString ();
		environmentText.text = i + "  -  " + j; 
		//UI Record Time
		TextMesh timeText = finishmenu.FindChild ("FinishMenuQuad").FindChild ("Time").GetComponent<TextMesh> ();
		string j2 = "BEST LAP   " +
				   Utilities.transformTime (r.getBestTimeStage (), true);
			timeText.text = j2; 

		//CTA INICIO
		Transform bg1 = rewards.FindChild ("BonusFrame1");
		BonusFrame frame = bg1.GetComponent<BonusFrame>();
		// coins is positive only in the 200 coin case above; otherwise the frame is shown with 0
		// and the false flag.
		if(coins > 0)
		{
			//BG con Primera linea
			ButtonScriptQuad bq1 = bg1.GetChild (0).GetComponent<ButtonScriptQuad> ();
			TextMesh coinBonus = bg1.FindChild ("CoinIcon").GetChild (0).GetChild (0).GetComponent<TextMesh> ();
			frame.SetValues (coinBonus, bq1, true, coins);

		} else {
			//BG con X
			ButtonScriptQuad bq1 = bg1.GetChild (0).GetComponent<ButtonScriptQuad> ();
			TextMesh coinBonus = bg1.FindChild ("CoinIcon").GetChild (0).GetChild (0).GetComponent<TextMesh> ();
			frame.SetValues (coinBonus, bq1, false, 0);
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(frame);

		return coins;
	}
	/// <summary>
	/// Survivors earn 7 coins per whole remaining second, e.g. 12.9 gives 12 and 84 coins;
	/// eliminated players earn 5 per checkpoint passed, e.g. 9 gives 45, shown on button child 1
	/// instead of child 0.
	/// </summary>
	public int BonusTimeCheckpoint(Racer r, Transform rewards)
	{		
		int rank = r.getRank ();
		int coins;
		Transform bg6 = rewards.FindChild ("BonusFrame6");
		TextMesh coinBonus6 = bg6.FindChild ("CoinIcon").GetChild (0).GetChild (0).GetComponent<TextMesh> ();
		BonusFrame frame = bg6.GetComponent<BonusFrame>();

		TextMesh time = bg6.FindChild ("BonusMark").GetChild (0).GetChild (0).GetComponent<TextMesh> ();

		if(!r.isEliminated())
		{
			time.text = LanguageManager.Instance.getText(279);
			coins = 7 * ((int)actualTime[r.getID()]);

			//CTA A
			ButtonScriptQuad bq6 = bg6.GetChild (0).GetComponent<ButtonScriptQuad> ();
			frame.SetValues(coinBonus6, bq6, true, coins);
			//CTA A
		}
		else
		{
			time.text = LanguageManager.Instance.getText(233);
			coins = checkpointsPassed[r.getID()]*5;

			//CTA A
			ButtonScriptQuad bq6 = bg6.GetChild (1).GetComponent<ButtonScriptQuad> ();
			frame.SetValues(coinBonus6, bq6, true, coins);
			//CTA A
			perfectRace = false;
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(frame);

		return coins;
	}

	public override int RewardsCleanRace(Racer r, Transform rewards)
	{
		Transform bg5 = rewards.FindChild("BonusFrame5");
		ButtonScriptQuad bq5 = bg5.FindChild("BonusCleanRaceI").GetComponent<ButtonScriptQuad> ();
		TextMesh coinBonus = bg5.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh> ();
		BonusFrame frame = bg5.GetComponent<BonusFrame>();
		
		int coins=0;
		
		// 25 coins when noHitValla is set, otherwise 0 and perfectRace is cleared.
		if(r.noHitValla)
		{
			coins = 25;
			frame.SetValues(coinBonus, bq5, true, coins);
		}
		
		else
		{
			coins = 0;		
			frame.SetValues(coinBonus, bq5, false, coins);
			perfectRace = false;
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(frame);

		return coins;
	}
	public override void GetRewards(Racer r, Transform finishmenu)
	{
		int rank = r.getRank();
		string idLevel = LevelsManager.Instance.getLevelSelected ().getUniqueName ();
		int coins = 0;
		// perfectRace starts true and any reward method below may clear it, so it must be set
		// before they run.
		perfectRace = true;

		Transform rewards = finishmenu.FindChild("Rewards");

		//BonusFrame1 |Cta INICIO|
		coins += RewardsLevelCompletedFirsTime(r, rewards);

		//BonusFrame2 |CTA TERMINAR|
		coins += RewardsLevelCompleted(r, rewards);

		//BonusFrame 3 |CTA NUPEVO RECORD|
		coins += RewardsNewRecord(r, rewards);
		
		//BoundFrame 4 |CTA 360 grados|
		coins += Rewards360degrees(r, rewards);

		//BonusFrame5 |Cta CLEAN RACE|
		coins += RewardsCleanRace(r, rewards);
		
		//BonusFrame6
		coins += BonusTimeCheckpoint(r, rewards);

		coins+= RewardsPerfectGO (r, rewards);

		//BonusFrame7 Daily Challenge
		coins+= RewardsDaily(rewards, coins);

		if (perfectRace)
		{

			SceneManager.Instance.socialPlay.UpdateAchievementProgress (SceneManager.Instance.socialPlay._PERFECTRACE, 100);
		}

		// Doubling checks racer 0's skin, not r's, and applies to the whole total including the
		// daily bonus.
		if (RacerManager.Instance.getRacer(0).getVehicle().GetComponent<SkinSelector>().skinSelected == 3)
		{
			coins *= 2;
		}

		SetTotalCoins(coins);

		//UPDATE USER INFO
		if(r.isEliminated())
			rank = -1;
		else
			rank = 0;

		if(rank == -1)
		{
			ProgressionManager.Instance.unlock(false);
		}
		else
		{
			ProgressionManager.Instance.unlock(true);
		}
		
		//UPDATE User Info
		UserInfoManager.Instance.UpdateLevel(idLevel, rank, r.getBestTime());
		
		//Save data entre escenas (XML)
		UserInfoManager.Instance.CreateXML();
		
		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().finishRace();
	}
	#endregion
	
	#region PRIVATE METHODS
	#endregion
}
