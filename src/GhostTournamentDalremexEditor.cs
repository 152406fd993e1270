/*
 * Runs a ghost time-trial race: it spawns rival ghost objects and a player ghost whose
 * RigidAnimationCapture records the run, finds each player's HUD widgets, and reacts to
 * checkpoint, finish-line and invalidation events. Unity calls Awake, Start and LateUpdate;
 * StartGame, CheckpointPass, MetaPass, EndGame and InvalidateLap override GameRules hooks.
 * MetaPass counts laps, stores a new record in the GhostRecordUser PlayerPref and ends the race
 * through EndGame. GetRewards then fills the finish screen, and for online matches WinMatchOnline
 * or LoseMatch post the result with an MD5 hash and route back to the league view.
 * rac_player.bCaptureAvaliable, gameEnd and timeGhostExceeded are the shared flags that stop
 * recording and updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// TournamentGhosts RULES
/// </summary>
public class GhostTournamentDalremexEditor : GameRules {
    /// <summary>
    /// Per-player HUD widgets. Start appends one entry per player in player order, so each list is
    /// indexed by position i, and MetaPass and ShowTimeDifference reach these entries through
    /// r.getID().
    /// </summary>
    protected List<RecordTimer> bestTimeGUI = new List<RecordTimer>();
    protected List<RecordTimer> chronoGUI = new List<RecordTimer>();
    protected List<VelocityGUI> velocityGUI = new List<VelocityGUI>();
    public List<TextMesh> timerCheckpointListUp = new List<TextMesh>();
    public List<TextMesh> timerCheckpointListDown = new List<TextMesh>();
    public List<TextMesh> timeLapList = new List<TextMesh>();
    protected List<TextMesh> numLapsGUI = new List<TextMesh>();
    protected List<TextMesh> numLapsTotalGUI = new List<TextMesh>();
    protected List<RecordTimer> bestTimeGUI2 = new List<RecordTimer>();
    /// <summary>
    /// MetaPass appends the lap time before it resets the lap timer, and does so for every racer,
    /// AI included. With one racer, entry n holds lap n+1; with several racers the entries
    /// interleave.
    /// </summary>
    public List<float> timesPerLap = new List<float>();		// times of each lap
    /// <summary>
    /// Cleared for good by InvalidateLap. It also gates the invalidation message so that the
    /// message shows only once, and EndGame reads it.
    /// </summary>
    public bool bGhostAvaliable = true;                     // change when the level allow us to create a new ghost
    /// <summary>
    /// Stays infinite until StartGame loads the stored record. SetWinLoseInfo declares a win only
    /// when this is strictly greater than the best stage time, so an infinite value makes any
    /// finite time a win, while the 1000 written in Awake means a run must come in under 1000.
    /// </summary>
    private float initialGhostTime = float.PositiveInfinity;   // time with which we compare our time to see if we beat the ghost

    public string ghostName;
    public TextMesh timerCheckpointUp;
    public TextMesh timerCheckpointDown;
    public TextMesh timeLap;
    // ***** GHOST RIVAL *****
    protected GameObject[] ghosts;
    // ***************************
    // ***** PLAYER GHOST *****
    protected GameObject PlayerGhost;
    /// <summary>
    /// Ends up as the player ghost's capture component. StartGame turns its bCaptureAvaliable on,
    /// and LateUpdate, MetaPass and InvalidateLap turn it off.
    /// </summary>
    protected RigidAnimationCapture rac_player;
    protected float ghostTime;
    // ************************
    private int totalNumCheckpoints;
    /// <summary>
    /// Latch set once the capture time limit is passed or a lap is invalidated, so that LateUpdate
    /// stops rechecking the limit.
    /// </summary>
    private bool timeGhostExceeded;
    /// <summary>
    /// Stays zero unless ParsewinMatch stores the server's score; while it is zero,
    /// SetGhostTimeRewards hides the points rows.
    /// </summary>
    private int FinalScore;

    public GhostTournamentDalremexEditor()
        : base() {
    }

    public override void Awake() {
        // ***** PLAYER GHOST DATA SAVING *****
        PlayerPrefs.SetFloat("GhostRecordUser", 1000f);
	    base.Awake();
        // ***** GHOST RIVAL *****
        ghosts = new GameObject[((GhostTournamentDalremexEditorData)GRData).numGhosts];
        rac_player = new RigidAnimationCapture();
        for (int i = 0; i < ((GhostTournamentDalremexEditorData)GRData).numGhosts; ++i) {
            ghosts[i] = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
            ghosts[i].name = "GHOSTRIVAL_" + i;
            // Rivals lose capture and keep their launcher, the reverse of the player ghost below,
            // so only the player ghost records.
            ghosts[i].GetComponent<RigidAnimationCapture>().enabled = false;
        }
        // **** GHOST PLAYER ******
        PlayerGhost = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
        PlayerGhost.name = "GHOSTPLAYER";

        // This replaces the instance created above; from here on, rac_player is the component on
        // the GHOSTPLAYER object.
        rac_player = PlayerGhost.GetComponent<RigidAnimationCapture>();
        PlayerGhost.GetComponent<RigidAnimationLauncher>().enabled = false;
        rac_player.ghostType = "Dalremex";
        // Create Racers
        RacerManager.Instance.startRacers();
        timeGhostExceeded = false;
    }

    protected override void Start() {
        base.Start();
        // Each widget is found by a fixed child path under HUDList[i]. FindChild returns null for
        // a missing child, so a renamed or moved HUD object makes the next call throw
        // NullReferenceException.
        for (int i = 0; i < GRData.numPlayers; ++i) {
            numLapsGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("LapsQuad").FindChild("Lap").GetComponent<TextMesh>());
            numLapsGUI[i].text = "1";
            numLapsTotalGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("TotalLaps").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            numLapsTotalGUI[i].text = GRData.numLaps.ToString();
            bestTimeGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record").GetComponent<RecordTimer>());
            bestTimeGUI[i].secondsGO.SetActive(false);
            bestTimeGUI[i].minutesGO.SetActive(false);
            bestTimeGUI[i].microGO.SetActive(false);
            bestTimeGUI[i].transform.GetComponent<TextMesh>().text = string.Empty;

            chronoGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetComponent<RecordTimer>());
            chronoGUI[i].SetTime(0.0f);
            // timers checkpoint gui
            timerCheckpointListUp.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIDown").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            timerCheckpointListDown.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIUp").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            timeLapList.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            velocityGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Speed").GetComponent<VelocityGUI>());
            velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());
            bestTimeGUI2.Add(HUDList[i].transform.FindChild("Right").FindChild("TargetTime").GetComponent<RecordTimer>());
            // The racer's best time is seeded from GetBestRecordTime and mirrored on the
            // TargetTime widget, which MetaPass refreshes when a record is beaten.
            RacerManager.Instance.racers[i].setBestTime(GetBestRecordTime());
            bestTimeGUI2[i].SetTime(RacerManager.Instance.racers[i].getBestTime());
        }
        // Checkpoints per lap. CheckpointPass uses this count to skip the last checkpoint on open
        // tracks, and CalculateDifferenceTimeWithGhost uses it to build a race-wide checkpoint
        // index.
        totalNumCheckpoints = TriggersManager.Instance.amountAutoTriggers();
    }

    public override void StartGame() {
        base.StartGame();
        // Copied once here so the win/lose check compares against the record as it stood at race
        // start, even though MetaPass may overwrite the PlayerPref mid-race.
        initialGhostTime = PlayerPrefs.GetFloat("GhostRecordUser");
        // Recording begins only here; LateUpdate, InvalidateLap and MetaPass can switch it off
        // again.
        rac_player.bCaptureAvaliable = true;
    }
    /// <summary>
    /// Finished racers are ignored. On an open track, checkpoint 0 and the last checkpoint
    /// (totalNumCheckpoints - 1) produce no comparison; on a closed track only checkpoint 0 is
    /// skipped. For example, with 5 checkpoints an open track compares at 1, 2 and 3, and a closed
    /// one at 1 to 4.
    /// </summary>
    public override void CheckpointPass(Racer r, bool meta = false) {
        if (!r.isFinished()) {
            if (TracksManager.Instance.isOpen()) {
                if (r.indexLastCheckpoint != 0 && r.indexLastCheckpoint != (totalNumCheckpoints - 1)) {
                    CalculateDifferenceTimeWithGhost(r);
                }
            }
            else {
                if (r.indexLastCheckpoint != 0) {
                    CalculateDifferenceTimeWithGhost(r);
                }
            }
        }
    }
    /// <summary>
    /// Picks the racer's time and a checkpoint index, then starts one ShowTimeDifference for each
    /// reference that is set. In ghostPerLap mode the time is the current lap's time and the index
    /// is the checkpoint within the lap; otherwise the time is the whole race's time and the index
    /// counts checkpoints across laps.
    /// </summary>
    private void CalculateDifferenceTimeWithGhost(Racer r, bool meta = false) {
        // TIME TO COMPARE
        float tgFin = -1;   // tgFin is the time of the ghost # chekpoint or lap (depends if ghostPerLap is true or not)
        // 1000 marks the player-ghost reference as absent; the check at the end skips this
        // comparison while the value stays 1000.
        float playerGhost = 1000;
        // **** Racer Time  ****
        float time;
        int index;
        if (((GhostTournamentDalremexEditorData)GRData).ghostPerLap) {
            time = r.getTimeLap();
            index = r.indexLastCheckpoint;
        }
        else {
            time = r.getTime();
            if (meta) {
                if (TracksManager.Instance.isOpen()) {
                    // At the finish line getLap already counts the new lap, because MetaPass calls
                    // addLap first. With 5 checkpoints and getLap 3, an open track gives 2*5-1 =
                    // 9, the last checkpoint of lap 2, and a closed track gives 10.
                    index = ((r.getLap() - 1) * totalNumCheckpoints) - 1;
                }
                else {
                    index = ((r.getLap() - 1) * totalNumCheckpoints);
                }
            }
            else
                index = ((r.getLap() - 1) * (totalNumCheckpoints)) + r.indexLastCheckpoint;
        }

        // THEN WE CHECK THE TIME BETWEEN THE GHOST
        if (tgFin != -1) { // If it is -1 it means that we still don't have a reference time of the ghost (didn't finish more laps than the player or didn't used checkpoints in time)
            StartCoroutine(ShowTimeDifference(r, tgFin, time));
        }
        if (playerGhost != 1000) {
            StartCoroutine(ShowTimeDifference(r, playerGhost, time));
        }
    }
    /// <summary>
    /// Runs only after the start and before the end. The chrono widgets show lap time in
    /// ghostPerLap mode and total race time otherwise.
    /// </summary>
    public override void LateUpdate() {
        if (!gameEnd && gameStart) {
            base.LateUpdate();
            for (int i = 0; i < GRData.numPlayers; ++i) {
                if (RacerManager.Instance.racers.Count > 0) {
                    if (((GhostTournamentDalremexEditorData)GRData).ghostPerLap) {
                        chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTimeLap());
                    }
                    else {
                        chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTime());
                    }
                }
            }
            Racer r = RacerManager.Instance.racers[0];
            // Only racer 0's clock is checked. Once it passes maxTimeValidGhost, recording stops,
            // and the latch keeps this check from repeating each frame.
            if (!timeGhostExceeded) {
                float t;
                if (((GhostTournamentDalremexEditorData)GRData).ghostPerLap) {
                    t = r.getTimeLap();
                }
                else {
                    t = r.getTime();
                }
                if (t > ((GhostTournamentDalremexEditorData)GRData).maxTimeValidGhost) {
                    rac_player.bCaptureAvaliable = false;
                    timeGhostExceeded = true;
                    Debug.Log("$$$$$$$$$$$$$ TIME GHOST EXCEEDED $$$$$$$$$$$$$$");
                }
            }
        }
    }
    /// <summary>
    /// Handles a finish-line crossing. addLap runs first, so every later check sees the lap being
    /// started: with numLaps 3, the crossing that raises getLap to 4 ends the race, while one that
    /// raises it to 3 only updates the HUD.
    /// </summary>
    public override void MetaPass(Racer r) {
        if (!gameEnd) {
            r.addLap();

            // Appended before setTimeLap(0) below, and for AI racers too.
            timesPerLap.Add(r.getTimeLap());

            float prevTime = GetBestRecordTime();

            // meta is true, so the index is taken for the finish line rather than for a mid-lap
            // checkpoint.
            CalculateDifferenceTimeWithGhost(r, true);
            if (!r.isIA()) {
                // Per-lap mode: each lap is a separate attempt at the record.
                if (((GhostTournamentDalremexEditorData)GRData).ghostPerLap) {
                    bool ret = r.setBestTime();   // returns true if it was first lap or we improved the record
                    int id = r.getID();
                    if (ret) {
                        // On a new best lap, the record is stored, shown as the target and
                        // announced. The capture then gets updateGhostTournament, with true only
                        // in the Dalremex editor scene, and its timer is reset.
                        PlayerPrefs.SetFloat("GhostRecordUser", r.getBestTime()); // save record time in player prefs to check win or loss condition
                        bestTimeGUI2[id].SetTime(r.getBestTime());
                        StartCoroutine(ShowMessage(LanguageManager.Instance.getText(103), 0.0f, 2.0f, r, true));  // Best Lap time text
                        if (SceneManager.Instance.isDalremexEditor()) {
                            rac_player.updateGhostTournament(true);
                        }
                        else {
                            rac_player.updateGhostTournament(false);
                        }
                        rac_player.resetTimer();
                    }
                    // The lap timer restarts for every lap, whether or not a record was set.
                    r.setTimeLap(0.0f);
                    if (r.getLap() <= ((GhostTournamentDalremexEditorData)GRData).numLaps) {
                        // The lap-counter animation is reset only when the shown number actually
                        // changes.
                        if (numLapsGUI[id].text != r.getLap().ToString()) {
                            numLapsGUI[id].GetComponent<TextLapAnimation>().resetAnim();
                        }
                        numLapsGUI[id].text = r.getLap().ToString();
                    }
                    else {
                        // All laps are done: the racer stops and the race ends with finished set
                        // to true.
                        r.endRace();
                        EndGame(8, true);   // end game after finishing all laps
                    }
                }
                else {
                    // Whole-race mode: the record is the total time and is decided only after the
                    // last lap.
                    int id = r.getID();
                    bool retstage = r.setBestTimeStage();
                    r.setTimeLap(0.0f);
                    if (r.getLap() <= ((GhostTournamentDalremexEditorData)GRData).numLaps) {
                        if (numLapsGUI[id].text != r.getLap().ToString()) {
                            numLapsGUI[id].GetComponent<TextLapAnimation>().resetAnim();
                        }
                        numLapsGUI[id].text = r.getLap().ToString();
                        // Shows message 185 on entering the last lap; single-lap races skip it.
                        if (r.getLap() == GRData.numLaps && GRData.numLaps > 1) {
                            StartCoroutine(ShowMessage(LanguageManager.Instance.getText(185), 0f, 2.0f, r, true));
                        }
                    }
                    else {
                        // A best time of -1 marks no stored best, so the first completed race
                        // always counts as a record. A record saves the total time to both
                        // best-time slots, the target widget and the PlayerPref, then updates the
                        // ghost and stops capture.
                        if (r.getBestTime() == -1 || r.getTime() < r.getBestTime()) {
                            StartCoroutine(ShowMessage(LanguageManager.Instance.getText(103), 0.0f, 2.0f, r, true));
                            r.setBestTime(r.getTime());
                            r.setBestTimeStage(r.getTime());
                            bestTimeGUI2[id].SetTime(r.getBestTime());
                            PlayerPrefs.SetFloat("GhostRecordUser", r.getBestTime());
                            if (SceneManager.Instance.isDalremexEditor()) {
                                rac_player.updateGhostTournament(true);

                            }
                            else {
                                rac_player.updateGhostTournament(false);
                            }
                            rac_player.resetTimer();
                            rac_player.bCaptureAvaliable = false;
                        }
                        else
                            StartCoroutine(ReturnMenu(3));
                        EndGame(8, true);
                        rac_player.bCaptureAvaliable = false;
                        r.endRace();
                    }
                }
            }
            // On an open track, metaTeleport runs for every racer that crosses, AI included, while
            // the game is running.
            if(TracksManager.Instance.isOpen()){
                r.getVehicle().GetComponent<CarSimpleController>().metaTeleport();
            }
        }
    }

    /// <summary>
    /// Passes 8 to the base whatever timeMenu the caller gives. Setting gameEnd below stops
    /// LateUpdate and any further MetaPass handling.
    /// </summary>
    public override void EndGame(int timeMenu, bool finished = false) {
        // check ghost time and file save
        base.EndGame(8, finished);

        Racer r = RacerManager.Instance.racers[0];
        if (bGhostAvaliable && r.getBestTime() <= ghostTime && r.getBestTime() != -1) {
        }
        // Only a positive best time is saved, so the -1 no-record marker never reaches
        // SaveRecordTimeXML.
        if (r.getBestTime() > 0) {
            SaveRecordTimeXML(r.getBestTime());
        }

        gameEnd = true;
        RacerManager.Instance.enableRacers(false);
        // A finished race plays the end audio and shows message 98 after 2. Online match circuits
        // get no ReturnMenu here, because the win/lose server replies start ReturnMenu(6)
        // themselves. TournamentMatchLevel levels also get none, and every other level returns
        // with ReturnMenu(6).
        if (finished) {
            StartCoroutine(AudioManager.Instance.EndRace(true));
            StartCoroutine(ShowMessage(LanguageManager.Instance.getText(98), 2.0f, 2.0f, r, true));
            Level lev = LevelsManager.Instance.getLevelSelected();

            if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {
            }
            else if (!(lev is TournamentMatchLevel)) {
                StartCoroutine(ReturnMenu(6));
            }
        }
    }
    // IT INVALIDATES ONLY WHEN THE USER TRIES TO BEAT HIS GHOST
    public override void InvalidateLap(Racer r) {
        // Message 184 shows only on the first invalidation, since the flag is cleared right after.
        // Capture stops, and the latch keeps LateUpdate from rechecking the time limit.
        if(bGhostAvaliable) {
            StartCoroutine(ShowMessage(LanguageManager.Instance.getText(184), 0.0f, 2.0f, r, true));
        }
        bGhostAvaliable = false;
        rac_player.bCaptureAvaliable = false;
        timeGhostExceeded = true;
    }

    /// <summary>
    /// Waits 0.1, then shows the gap between a reference time and the racer's time on the
    /// checkpoint timer. 9999 and 1000 mark a missing reference and are replaced by twice the
    /// racer's time, so the shown gap equals the racer's own time and counts as ahead.
    /// </summary>
    public IEnumerator ShowTimeDifference(Racer racer, float timeCompare, float timeRacer) {
        yield return new WaitForSeconds(.1f);
        if (timeCompare == 9999f || timeCompare == 1000f)
            timeCompare = timeRacer * 2f;
        float diffTime = Mathf.Abs(timeCompare - timeRacer);    // Obtenemos la diferencia de tiempo
        TextMesh tmesh;
        // A reference at or above the racer's time means the racer is ahead or level; that case
        // uses the Down list and gets a leading minus sign.
        if (timeCompare >= timeRacer) {
            tmesh = timerCheckpointListDown[racer.getID()];
        }
        else {
            tmesh = timerCheckpointListUp[racer.getID()];
        }
        // Deactivating and then reactivating the holder makes Unity run its OnDisable and OnEnable
        // again, even when it was already active, before TimerAlive is given 2.
        tmesh.transform.parent.parent.gameObject.SetActive(false);
        tmesh.transform.parent.parent.gameObject.SetActive(true);
        tmesh.transform.parent.parent.GetComponent<TimerAlive>().setTimer(2.0f);

        // Extraemos información min,s y ms
        int mil = 0;
        // Splits the gap into minutes, seconds and hundredths, and drops minutes when they are
        // zero. A gap of 75.5 gives 1, 15 and 50, shown as "01:15:50"; a gap of 8.5 gives "08:50",
        // or "-08:50" when the racer is ahead.
        int minutes = Mathf.FloorToInt(diffTime / 60f);
        int seconds = Mathf.FloorToInt(diffTime - minutes * 60);
        mil = Mathf.FloorToInt((diffTime - (minutes * 60) - seconds) * 100f);
        string minutesT = string.Empty;
        if (minutes > 0) {
            minutesT = string.Format("{0:00}", minutes) + ":";
        }

        string sSec = string.Format("{0:00}", seconds) + ":";
        tmesh.text = string.Empty;
        if (timeCompare >= timeRacer) {
            tmesh.text = "-";
        }
        tmesh.text += minutesT + sSec + string.Format("{0:00}", mil);
    }
    /// <summary>
    /// Fills the finish menu. Online match circuits get the target/points block, lap rewards for
    /// laps 1 to 4, the win/lose buttons and creator info. Other races get the same rewards,
    /// creator info and fixed buttons: Restart shown, Revenge and the Winner/Loser banners hidden.
    /// Both paths then save the user XML and send the finish analytics event.
    /// </summary>
    public override void GetRewards(Racer r, Transform finishmenu) {
        Transform rewardsT = finishmenu.FindChild("Rewards");
        // Get rewards based in time to compare with ghost
        if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {
            string s = string.Empty;

            SetGhostTimeRewards(r, rewardsT);

            for (int i = 1; i < 5; ++i) {
                SetLapRewards(r, i, rewardsT);
            }

            SetWinLoseInfo(r, rewardsT);

            SetCircuitAndPlayerInfo(rewardsT, true);
        }
        else {

            SetGhostTimeRewards(r, rewardsT);
            // Get rewards based in time per Lap with each gost
            for (int i = 1; i < 5; ++i) {
                SetLapRewards(r, i, rewardsT);
            }
            // With online false, creator info is filled from CircuitSlotManager only when
            // LevelsManager is inactive, so a LevelsManager race shows none. The last branch
            // passes true, which acts only in the matchCircuit view.
            if (CircuitSlotManager.Instance.b) {
                SetCircuitAndPlayerInfo(rewardsT, false);
            }
            else if (LevelsManager.Instance.b) {
                SetCircuitAndPlayerInfo(rewardsT, false);
            }
            else {
                SetCircuitAndPlayerInfo(rewardsT, true);
            }

            Transform info = rewardsT.parent.FindChild("FinishMenuQuad");
            info.FindChild("Winner").gameObject.SetActive(false);
            info.FindChild("Loser").gameObject.SetActive(false);
            rewardsT.parent.FindChild("Restart").gameObject.SetActive(true);
            rewardsT.parent.FindChild("Revenge").gameObject.SetActive(false);
        }

        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().finishRace();
    }
    /// <summary>
    /// A win needs the race-start record to be strictly above the best stage time, so a tie loses.
    /// A win hides both Restart and Revenge; a loss shows Revenge in an online match circuit and
    /// Restart otherwise. For example, a record of 62.0 against 61.4 wins, and 61.4 against 61.4
    /// loses.
    /// </summary>
    private void SetWinLoseInfo(Racer r, Transform rewards) {
        float time = r.getBestTimeStage();
        Transform info = rewards.parent.FindChild("FinishMenuQuad");
        if (initialGhostTime > time) {
            info.FindChild("Winner").gameObject.SetActive(true);
            info.FindChild("Loser").gameObject.SetActive(false);
            rewards.parent.FindChild("Restart").gameObject.SetActive(false);
            rewards.parent.FindChild("Revenge").gameObject.SetActive(false);
        }
        else {
            info.FindChild("Winner").gameObject.SetActive(false);
            info.FindChild("Loser").gameObject.SetActive(true);
            if (OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {
                rewards.parent.FindChild("Restart").gameObject.SetActive(false);
                rewards.parent.FindChild("Revenge").gameObject.SetActive(true);
            }
            else {
                rewards.parent.FindChild("Restart").gameObject.SetActive(true);
                rewards.parent.FindChild("Revenge").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// With online true in the matchCircuit view, it shows the creator's name, the circuit name
    /// after text 408 and the creator's Facebook picture at 130x130; with CircuitSlotManager active
    /// instead, it takes both names from OnlineSlotManager's slot -1. With online false it takes
    /// them from CircuitSlotManager's slot -1, and only when LevelsManager is inactive. Every
    /// branch that acts hides the environment and upper-cases the names.
    /// </summary>
    private void SetCircuitAndPlayerInfo(Transform rewards, bool online = true) {
        Transform info = rewards.parent.FindChild("FinishMenuQuad");
        if (online) {
            if (OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit) {
                // Environment in 3D
                info.FindChild("Environment").gameObject.SetActive(false);

                //picture info
                Transform p = rewards.parent.FindChild("PhotoMark");

                string id_user = OnlineSlotManager.Instance.onlineCircuit.idCreatorUser;
                string circuitName = OnlineSlotManager.Instance.onlineCircuit.circuitname;
                string creator = OnlineSlotManager.Instance.getCircuitSlot(-1).getCreatorName();
                p.FindChild("PhotoMarkQuad").GetChild(0).GetComponent<TextMesh>().text = creator.ToUpper();
                rewards.parent.FindChild("LineIzq").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(408) + ": " + circuitName.ToUpper();
                p.GetComponent<FacebookPic>().SetFacebookPicFromDB(id_user, p.FindChild("PhotoMarkQuad").FindChild("UserName").GetComponent<TextMesh>(), true, p.FindChild("FacebookIcon").gameObject, 130, 130);
            }
            else if (CircuitSlotManager.Instance.b) {
                Transform p = rewards.parent.FindChild("PhotoMark");
                p.gameObject.SetActive(true);
                rewards.parent.FindChild("LineIzq").gameObject.SetActive(true);
                info.FindChild("Environment").gameObject.SetActive(false);
                string creator = OnlineSlotManager.Instance.getCircuitSlot(-1).getCreatorName();
                string gameName = OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName();
                string playername = gameName + "\n" + creator;
                p.FindChild("PhotoMarkQuad").GetChild(0).GetComponent<TextMesh>().text = creator.ToUpper();
                rewards.parent.FindChild("LineIzq").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(408) + ": " + gameName.ToUpper();
            }
        }
        else {
            if (!LevelsManager.Instance.b) {
                Transform p = rewards.parent.FindChild("PhotoMark");
                p.gameObject.SetActive(true);
                rewards.parent.FindChild("LineIzq").gameObject.SetActive(true);
                info.FindChild("Environment").gameObject.SetActive(false);
                string creator = CircuitSlotManager.Instance.getCircuitSlot(-1).getCreatorName().ToUpper();
                string gameName = CircuitSlotManager.Instance.getCircuitSlot(-1).getCircuitName().ToUpper();
                string playername = gameName + "\n" + creator;
                p.FindChild("PhotoMarkQuad").GetChild(0).GetComponent<TextMesh>().text = creator.ToUpper();
                rewards.parent.FindChild("LineIzq").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(408) + ": " + gameName.ToUpper();
            }
        }
    }
    public void SetLapRewards(Racer r, int lap, Transform rewards) {

    }
    public void SetGhostTimeRewards(Racer r, Transform rewards) {
        // setting target time in final screen
        rewards = rewards.FindChild("RewardsQuad");
        TextMesh tgt = rewards.FindChild("TargetTime").GetComponent<TextMesh>();
        tgt.text = Utilities.transformTime(initialGhostTime, true);

        if (FinalScore == 0) {
            rewards.FindChild("Points").gameObject.SetActive(false);
            rewards.FindChild("PointsTitle").gameObject.SetActive(false);
        }
        else {
            rewards.FindChild("Points").GetComponent<TextMesh>().text = FinalScore.ToString();
        }
    }

    /// ///////////////////////////////////////////////// NEW TOURNAMENT WIN LOSE LOGIC ////////////////////////////////////////

    public void WinMatchOnline(float time, float score) {
        // Convert.ToInt32 rounds the score to the nearest integer, with halves going to even: 2.5
        // becomes 2 and 3.5 becomes 4.
        StartCoroutine(winMatch(time, Convert.ToInt32(score)));
    }
    public void LoseMatch(float time) {
        // The float time widens to double for losematch, so the posted record text is the
        // double's, which can carry more digits than the float's own text; the hash uses that same
        // text.
        StartCoroutine(losematch(time));
    }

    /// <summary>
    /// Needs a logged-in user; otherwise it shows the connection error. It posts me_id, the circuit
    /// creator's user_id, record, the circuit name as circuit_id, and an MD5 of those four values
    /// concatenated in that order to _LOSEMATCH, then parses the reply once the request finishes.
    /// </summary>
    IEnumerator losematch(double time) {
        // Check for login
        LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
        if (LUM.isLoggedIn()) {
            WWWForm form = new WWWForm();
            form.AddField("me_id", GamedoniaFunctionsManager.myID);
            form.AddField("user_id", OnlineSlotManager.Instance.GetCircuitData().idCreatorUser);
            form.AddField("record", time.ToString());
            form.AddField("circuit_id", OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName());
            string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.GetCircuitData().idCreatorUser + time.ToString() + OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName());
            form.AddField("hash", hash);
            WWW www = new WWW(GamedoniaFunctionsManager._LOSEMATCH, form);
            yield return www;
            Parselosematch(www);
        }
        else {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
        }
    }


    /// <summary>
    /// A transport error or an error-flagged reply shows the connection error. Success alone queues
    /// ReturnMenu(6) and sets the league view as the next scene with bWin false. Any other flag
    /// pair also shows the error, and a null parse result does nothing. A flag counts as set only
    /// when its text is exactly "1".
    /// </summary>
    private void Parselosematch(WWW www) {
        if (!string.IsNullOrEmpty(www.error)) {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            Debug.LogError(www.error);
        }
        else {
            var response = (Dictionary<string, object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text);
            if (response != null) {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool error = (response["error"].ToString() == "1") ? true : false;
                if (!success && error) {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
                }
                else if (success && !error) {
                    StartCoroutine(ReturnMenu(6));
                    ProgressionManager.Instance.setNextScene("OnlineLeagueSlotView");
                    ProgressionManager.Instance.bWin = false;
                    ProgressionManager.Instance.levelName = "energy";


                }
                else {
                    OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
                }
            }

        }
    }

    /// <summary>
    /// Works like losematch with an added score field. The hash order is me_id, creator id, score,
    /// record, circuit name, and the record text is the float's own.
    /// </summary>
    IEnumerator winMatch(float time, int score) {
        // Check for login
        LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
        if (LUM.isLoggedIn()) {
            WWWForm form = new WWWForm();
            form.AddField("me_id", GamedoniaFunctionsManager.myID);
            form.AddField("user_id", OnlineSlotManager.Instance.GetCircuitData().idCreatorUser);
            form.AddField("score", score.ToString());
            form.AddField("record", time.ToString());
            form.AddField("circuit_id", OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName());
            string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.GetCircuitData().idCreatorUser + score.ToString() + time.ToString() + OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName());
            form.AddField("hash", hash);
            WWW www = new WWW(GamedoniaFunctionsManager._WINMATCH, form);
            yield return www;
            ParsewinMatch(www, time);
        }
        else {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
        }
    }


    /// <summary>
    /// On success, stores the server score in FinalScore so the finish screen shows points. It
    /// marks the online slot as won with that score and time, then routes to the league view with
    /// bWin true, counts a win, posts FinalScore to the historic league leaderboard and sets the
    /// first league-win achievement to 100. A transport error, an error-flagged reply or a null
    /// parse result shows the connection error; other flag pairs do nothing.
    /// </summary>
    private void ParsewinMatch(WWW www, float time) {
        if (!string.IsNullOrEmpty(www.error)) {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            Debug.LogError(www.error);
        }
        else {
            var response = (Dictionary<string, object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text);
            if (response != null) {
                bool success = (response["success"].ToString() == "1") ? true : false;
                bool error = (response["error"].ToString() == "1") ? true : false;
                if (!success && error) {
                    string error_msg = response["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
                }
                else if (success && !error) {
                    var dataServ = (Dictionary<string, object>)response["data"];
                    int tscore = Convert.ToInt32(dataServ["score"]);
                    FinalScore = tscore;

                    // Save info to SlotManager to see score in boardview  
                    OnlineCircuitSlot slot = OnlineSlotManager.Instance.onlineCircuit;
                    slot.win = true;
                    slot.winscore = FinalScore;
                    slot.wintime = time;
                    // For example, a 58.2 win against a worldRecord of 60.0 sets the record to
                    // 58.2; an equal time leaves it unchanged.
                    if (time < slot.worldRecord)
                        slot.worldRecord = time;

                    StartCoroutine(ReturnMenu(6));
                    ProgressionManager.Instance.setNextScene("OnlineLeagueSlotView");
                    ProgressionManager.Instance.levelName = "energy";
                    ProgressionManager.Instance.bWin = true;
                    UserInfoManager.Instance.GetPlayerInfo().numCosmoramaWins++;
                    int tscore2 = FinalScore;
                    SceneManager.Instance.socialPlay.UpdateLeaderboardScore(SceneManager.Instance.socialPlay._LEAD_HISTORIC_LEAGUE , FinalScore, false);
                    SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._ONLINELEAGUEWIN_1, 100);
                }
            }
            else {
                OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            }
        }
    }
}
