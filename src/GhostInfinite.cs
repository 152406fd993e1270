/*
 * Runs a four-lap time trial in which the player races a replay of their own best lap. The replay
 * is recorded by a RigidAnimationCapture and played back by a RigidAnimationLauncher, both on a
 * ghost object created in Awake. The best lap time lives in the PlayerPrefs key GhostRecordUser:
 * Awake resets it to 1000, MetaPass lowers it whenever a lap matches or beats it, and LateUpdate
 * copies it to the HUD every frame. CheckpointPass and MetaPass show the gap to the ghost's
 * checkpoint times, InvalidateLap blocks ghost saving for the rest of the lap, and EndGame stores
 * the ghost and records. In online match mode the result is posted to a web endpoint, and
 * GetRewards builds the finish menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Awake, Start, StartGame and EndGame call their base version before adding ghost handling;
/// LateUpdate calls its base only while the race is running.
/// </summary>
public class GhostInfinite : GameRules {

    //private variables
    //non public members
    protected List<RecordTimer> bestTimeGUI = new List<RecordTimer>();  
	/// <summary>
	/// One entry per player index, filled in Start in the same order as HUDList, so index i
	/// everywhere means player i.
	/// </summary>
	protected List<RecordTimer> chronoGUI = new List<RecordTimer>();     
	protected List<VelocityGUI> velocityGUI = new List<VelocityGUI>();

    /// <summary>
    /// Start fills this list from the HUD object named CheckPointTimerGUIDown and the Down list
    /// from CheckPointTimerGUIUp; ShowTimeDifference writes gains into the Down list and losses
    /// into this one.
    /// </summary>
    public List<TextMesh> timerCheckpointListUp = new List<TextMesh>();
    public List<TextMesh> timerCheckpointListDown = new List<TextMesh>();
    public List<TextMesh> timeLapList = new List<TextMesh>();

    /// <summary>
    /// Cleared by InvalidateLap and set back to true at the end of every MetaPass, so an
    /// invalidated lap can never become the new ghost, while the next lap can.
    /// </summary>
    public bool bGhostAvaliable = true;
    protected GameObject ghost;
    protected RigidAnimationCapture rac;
    protected RigidAnimationLauncher ral;
    /// <summary>
    /// Holds the last value read from GhostRecordUser; MetaPass refreshes it only while
    /// bGhostAvaliable is true, so after an invalidation it keeps the previous lap's reading.
    /// </summary>
    protected float ghostTime;
    //TextGUI
    protected List<TextMesh> numLapsGUI = new List<TextMesh>();
    protected List<TextMesh> numLapsTotalGUI = new List<TextMesh>();
    //Textgui2 = Mejor tiempo de la pista
    protected List<RecordTimer> bestTimeGUI2 = new List<RecordTimer>();
    public float timeSinceLastCheckpoint;

    /// <summary>
    /// Captured once in StartGame, so later lap updates to GhostRecordUser don't move the target
    /// used for the lap gaps, the win check and the online score.
    /// </summary>
    private float initialGhostTime = float.PositiveInfinity;
    /// <summary>
    /// Stays 0 unless a won online match gets a successful reply in ParsewinMatch;
    /// SetGhostTimeRewards hides the points rows while it is 0.
    /// </summary>
    private int FinalScore = 0;

    /// <summary>
    /// MetaPass adds one lap time per crossing of the finish line, so SetLapRewards needs at least
    /// four entries to read laps 1 to 4.
    /// </summary>
    public List<float> timesPerLap = new List<float>();

    public string ghostName;

    public TextMesh timerCheckpointUp, timerCheckpointDown;
    public TextMesh timeLap;
    //-----------------------------

    /******************/
    /* Public methods */
    /******************/

    public override void Awake()
    {
        // Writing 1000 on every scene load makes each session start with no ghost lap; the other
        // methods treat 1000 as "no time recorded yet" and skip showing it.
        PlayerPrefs.SetFloat("GhostRecordUser", 1000);
        base.Awake();

        // The ghost must exist before the capture and launcher components are read from it below.
        ghost = Instantiate(Resources.Load("Ghost/Ghost")) as GameObject;
        string levelname;
        // The level name tags the recorded ghost: it comes from the selected editor circuit slot,
        // otherwise from the online circuit, otherwise from the selected level.
        if (CircuitSlotManager.Instance.b){
            levelname = CircuitSlotManager.Instance.getCircuitSlot(CircuitSlotManager.Instance.getSlotSelected()).name;
        }
        else if(OnlineSlotManager.Instance.b){
            levelname = OnlineSlotManager.Instance.getCircuitSlot(-1).name;
        }
        else{
            levelname = LevelsManager.Instance.getLevelSelected().getUniqueName();
        }
        ghost.name = "GhostUser";
        rac = ghost.GetComponent<RigidAnimationCapture>();
        ral = ghost.GetComponent<RigidAnimationLauncher>();
        rac.ghostLevelName = levelname;
        ral.ghostLevelName = levelname;
        rac.ghostType = "User";
        ral.ghostType = "User";

        // Racers are started here in Awake so that Start can bind each speed display to a racer's
        // vehicle Rigidbody.
        RacerManager.Instance.startRacers(null, null, null);
    }

    protected override void Start()
    {
        base.Start();

        // Each lookup walks a fixed child path under the player's HUD; renaming any child in the
        // prefab makes FindChild return null and the following GetComponent throw.
        for (int i = 0; i < GRData.numPlayers; ++i){
            //textos
            numLapsGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("LapsQuad").FindChild("Lap").GetComponent<TextMesh>());
            numLapsGUI[i].text = "1";

            numLapsTotalGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("TotalLaps").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            // The total is fixed at 4, matching the lap limit in MetaPass, which ends the race
            // once getLap reaches 5.
            numLapsTotalGUI[i].text = "4";

            bestTimeGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record").GetComponent<RecordTimer>());
            chronoGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetComponent<RecordTimer>());
            chronoGUI[i].SetTime(0);
            //checkPoints de tiempo
            timerCheckpointListUp.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIDown").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            timerCheckpointListDown.Add(HUDList[i].transform.FindChild("CheckPointTimerGUIUp").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            //Tiempo de la ultima vuelta
            timeLapList.Add(HUDList[i].transform.FindChild("TimeLap").GetChild(0).GetChild(0).GetComponent<TextMesh>());
            //Velocidad
            velocityGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Speed").GetComponent<VelocityGUI>());
            velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());
            //Mejor tiempo de la pista
            bestTimeGUI2.Add(HUDList[i].transform.FindChild("Right").FindChild("TargetTime").GetComponent<RecordTimer>());
        }

    }

    public override void StartGame()
    {
        base.StartGame();

        // Whatever GhostRecordUser holds when the race starts becomes the fixed target; after
        // Awake's reset this is 1000 unless it was written in between.
        initialGhostTime = PlayerPrefs.GetFloat("GhostRecordUser");

        ral.bStartAnimation = true;

        // Recording is enabled when playing offline or when uploading one's own online circuit; in
        // other online views, such as a match, the ghost is not captured.
        if ((!OnlineSlotManager.Instance.b)||(OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit))
        {
            rac.bCaptureAvaliable = true;
        }
        else
        {
            rac.bCaptureAvaliable = false;
        }
    }

    public override void LateUpdate()
    {
        // The lap chronometer only advances while the race runs; the ghost and record displays
        // below keep refreshing after the race has ended.
        if (!gameEnd && gameStart)
        {
            base.LateUpdate();

            for (int i = 0; i < GRData.numPlayers; ++i)
            {//update tiempo vuelta
                if (RacerManager.Instance.racers.Count > 0)
                {
                    chronoGUI[i].SetTime(RacerManager.Instance.racers[i].getTimeLap());
                }
            }
        }
        ghostTime = PlayerPrefs.GetFloat("GhostRecordUser");
        // 1000 is Awake's reset value, so the ghost time appears only after a lap has been stored.
        if (ghostTime != 1000)
        {
            for (int i = 0; i < GRData.numPlayers; ++i)
            {
                bestTimeGUI[i].SetTime(ghostTime);
            }
        }
        for (int i = 0; i < GRData.numPlayers; ++i)
        {
            //Mejor tiempo de la pista
            if (GetBestRecordTime() != 9999 && GetBestRecordTime() != 1000)
            {
                bestTimeGUI2[i].SetTime(GetBestRecordTime());
            }
        }


        // Stops recording as soon as the race has ended, so no frames are added after the finish.
        if (gameEnd && rac.bCaptureAvaliable)
        {
            rac.bCaptureAvaliable = false;
        }
    }
    //-----------------------------

    /*********************/
    /* Game modes methods*/
    /*********************/

    /// <summary>
    /// Called when one racer finish a lap of the circuit
    /// </summary>
    /// <param name="r">Racer</param>
    public override void MetaPass(Racer r)
    {
        if (!gameEnd)
        {
            // The lap counter is advanced and the lap time stored before anything else reads them;
            // setTimeLap(0) near the end must stay after every getTimeLap call in this method.
            r.addLap();
            timesPerLap.Add(r.getTimeLap());
            float prevBest = r.getBestTime();
            // True when this lap became the racer's best, which gates the record messages below
            // for human racers.
            bool bestTime = r.setBestTime();
            if (this.bGhostAvaliable)
            {
                ghostTime = PlayerPrefs.GetFloat("GhostRecordUser");
            }
            int id = r.getID();
            // Read before SaveRecordTime runs, so the best-time display below compares against the
            // record as it was before this lap.
            float tim = GetBestRecordTime();
            if (!r.isIA() && bestTime)
            {
                //phantom has been sleep, update internal timer
                if (ghostTime != 1000)
                {//last time is no more real
                    bestTimeGUI[id].SetTime(ghostTime); //this update time is not really usefull, but just for safe...
                }

                // Text 103 is shown when the lap beats the track record; otherwise text 110 is
                // shown when it beats only the stored ghost time.
                if (r.getTimeLap() < GetBestRecordTime())
                { //show global record message
                    StartCoroutine(ShowMessage(LanguageManager.Instance.getText(103), 0, 2, r, true));
                } // and show personal best time message
                else if (r.getTimeLap() < ghostTime)
                {
                    StartCoroutine(ShowMessage(LanguageManager.Instance.getText(110), 0, 2, r, true));
                }
            }

            // At the finish line the gap is measured against the ghost's whole lap time, and only
            // when the ghost has checkpoint times at all.
            if (!ral.emptyTimeCheckPoint())
            {
                StartCoroutine(ShowTimeDifference(r, ral.GetTotalTime(), r.getTimeLap()));
            }

            // Restarts the replay for the new lap, whether or not this lap replaces the ghost.
            ral.resetGhost();
            if ((!OnlineSlotManager.Instance.b) || (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit))
            {
                if (!gameEnd)
                {
                    rac.bCaptureAvaliable = true;
                }
            }
            else
            {
                rac.bCaptureAvaliable = false;
            }
            // If new record, or a lap as fast as the ghost: EndGame saves the ghost for either
            if (this.bGhostAvaliable && r.getTimeLap() <= ghostTime)
            {
                PlayerPrefs.SetFloat("GhostRecordUser", r.getTimeLap());
                bestTimeGUI[id].SetTime(r.getTimeLap());

                // Both branches of this check run the same ghost update, so the result does not
                // depend on whether the track is open.
                if (TracksManager.Instance.isOpen() && this.bGhostAvaliable)
                {//phantom asleep while is generated and saved, internal timer is updated for use it on sad message
                    if (bGhostAvaliable)
                    {
                        if ((!OnlineSlotManager.Instance.b) || (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit))
                        {
                            rac.updateGhost(false, false);
                            // The launcher is given the vehicle's name without its last seven
                            // characters, the vehicle's skin index and the selected colour, so the
                            // replay looks like the car just driven.
                            ral.SelectGhost(true, r.getVehicle().name.Substring(0, r.getVehicle().name.Length - 7), r.getVehicle().GetComponent<SkinSelector>().skinSelected.ToString(), NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString());
                        }
                    }
                }
                else if (this.bGhostAvaliable)
                {
                    if ((!OnlineSlotManager.Instance.b) || (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit))
                    {
                        rac.updateGhost(false, false);
                        ral.SelectGhost(true, r.getVehicle().name.Substring(0, r.getVehicle().name.Length - 7), r.getVehicle().GetComponent<SkinSelector>().skinSelected.ToString(), NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()].ToString());
                    }
                }
            }

            // Lap numbers above 4 are never displayed; the animation restarts only when the shown
            // number actually changes.
            if (r.getLap() <= 4)
            {
                if (numLapsGUI[id].text != r.getLap().ToString())
                {
                    numLapsGUI[id].GetComponent<TextLapAnimation>().resetAnim();
                }
                numLapsGUI[id].text = r.getLap().ToString();
            }

            // Shows the lower of the racer's best lap and the track record, unless
            // GetBestRecordTime returned 9999.
            if (tim != 9999)
            {
                if (r.getBestTime() < tim)
                {
                    bestTimeGUI2[id].SetTime(r.getBestTime());
                }
                else
                {
                    bestTimeGUI2[id].SetTime(GetBestRecordTime());
                }
            }
            SaveRecordTime(r.getTimeLap());

            // Re-arms ghost saving for the next lap, ending any invalidation from InvalidateLap.
            this.bGhostAvaliable = true;
            rac.resetTimer();

            r.setTimeLap(0f);
            // The fourth crossing after the start brings getLap to 5 and ends the race with
            // finished set to true.
            if (r.getLap() >= 5)
            {
                r.endRace();
                EndGame(8, true);
            }
        }
        // On open tracks the car is teleported at every crossing, including after the game has
        // ended.
        if (TracksManager.Instance.isOpen())
        {
            r.getVehicle().GetComponent<CarSimpleController>().metaTeleport();
        }
    }

    /// <summary>
    /// Ends the current game. Function called when pause and end faster 
    /// to the return to the main menu or when one racer pass all laps
    /// </summary>
    /// <param name="timeMenu">time to wait before return to the menu. If 0 the game don't 
    /// want to comeback to the main menu</param>
    /// <param name="finished">Boolean string composed by data</param>
    public override void EndGame(int timeMenu, bool finished = false)
    {
        // The base class always receives 8 as the menu delay, whatever timeMenu holds.
        base.EndGame(8, finished);
        // Update Ghost saved car at end of race
        Racer user = RacerManager.Instance.racers[0];
        bool update = false;
        // The best lap replaces the stored ghost only when saving is still allowed, the lap is no
        // slower than ghostTime, and getBestTime is not -1.
        if (this.bGhostAvaliable && user.getBestTime() <= ghostTime && user.getBestTime() != -1f)
        {
            if ((!OnlineSlotManager.Instance.b) || (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.uploadingMyCircuit))
            {
                rac.updateGhost(true, false);
            }
            update = true;
        }

        // The XML record is written only for a positive best time.
        if(user.getBestTime() > 0f){
            SaveRecordTimeXML(user.getBestTime());
        }

        gameEnd = true;

        RacerManager.Instance.enableRacers(false);

        // computer defeated or user defeated other racer
        if (finished)
        {
            StartCoroutine(AudioManager.Instance.EndRace(true));
            StartCoroutine(ShowMessage(LanguageManager.Instance.getText(98), 2, 2, user, true));
            // In a 1vs1 match the best lap is compared with the target fixed at StartGame instead
            // of the stored ghost.
            if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
            {//modo 1vs1, aun save el tiempo o no quito el fantasma
                float time = user.getBestTimeStage();



                if (initialGhostTime > time)
                {

                    // Every second gained is worth 10 points on top of 100. Example: target 60.0
                    // and best 55.5 give 100 + 4.5 × 10 = 145; the server's reply may replace this
                    // value.
                    int score = (int)(100.0f + (initialGhostTime - time) * 10.0f);
                    WinMatchOnline(time, score);
                    selectContinuetArrows();
                }
                else
                {
                    LoseMatch(time);
                    selectRestartArrows();
                }
            }
            else
            {
                // Outside a match, text 183 is shown when the ghost was updated, and the menu
                // returns after 6 seconds.
                if (update)
                {
                    StartCoroutine(ShowMessage(LanguageManager.Instance.getText(183), 4, 2, user, true));
                }
                base.StartCoroutine(base.ReturnMenu(6));
            }
        }
    }

    /// <summary>
    /// Called when one racer pass a checkpoint
    /// </summary>
    /// <param name="meta">Sets if the racer has finished a lap or not</param>
    /// <param name="r">Racer</param>
    public override void CheckpointPass(Racer r, bool meta = false)
    {
        // Gaps are shown only for an unfinished racer, at a non-zero checkpoint index no higher
        // than the ghost's checkpoint count, and never for the finish line, which MetaPass
        // handles.
        if (!r.isFinished() && !ral.emptyTimeCheckPoint() && r.indexLastCheckpoint <= ral.totalTimeCheckPoint() && !meta && r.indexLastCheckpoint != 0)
        {
            // On open tracks the last timed checkpoint is skipped.
            if (!TracksManager.Instance.isOpen() || (TracksManager.Instance.isOpen() && r.indexLastCheckpoint != ral.totalTimeCheckPoint() - 1))
            {
                int checkPointLastLap = ral.totalTimeCheckPoint();
                // On closed tracks one checkpoint time is not counted. When the number of auto
                // triggers equals this count, the checkpoint index maps directly to a ghost time;
                // otherwise it is shifted down by one. Example: a closed track with 6 ghost times
                // and 5 triggers uses index indexLastCheckpoint.
                if (!TracksManager.Instance.isOpen()) checkPointLastLap--;
                if (TriggersManager.Instance.autoTriggers.Count == checkPointLastLap)
                {
                    StartCoroutine(ShowTimeDifference(r, ral.getTimerCheckPoint(r.indexLastCheckpoint), r.getTimeLap()));
                }
                else
                {
                    StartCoroutine(ShowTimeDifference(r, ral.getTimerCheckPoint(r.indexLastCheckpoint - 1), r.getTimeLap()));
                }
            }

        }
    }
    //-----------------------------

    //lapInvalidated
    /// <summary>
    /// The lap must be invalidated if the player moved the trigger or nitro
    /// </summary>
    /// <param name="r">Racer</param>
    public override void InvalidateLap(Racer r)
    {
        // The message appears only on the first invalidation in a lap, because the flag is cleared
        // right after.
        if (this.bGhostAvaliable){
            StartCoroutine(ShowMessage(LanguageManager.Instance.getText(184), 0, 2, r, true));
        }
        this.bGhostAvaliable = false;
        // Capture stops for the rest of the lap; MetaPass turns it back on.
        rac.bCaptureAvaliable = false;
    }

    /// <summary>
    /// Shows a difference beetween time compare and timeRacer
    /// </summary>
    /// <param name="racer">Racer</param>
    /// <param name="timeCompare">Time to compare</param>
    /// <param name="timeRacer">Current time of the curret racer</param>
    public IEnumerator ShowTimeDifference(Racer racer, float timeCompare, float timeRacer)
    {
        // The short wait lets the triggering update finish before the HUD object is reset.
        yield return new WaitForSeconds(0.1f);
        // With no usable comparison time, the comparison becomes twice the racer's time, so the
        // racer shows as ahead by its own time. Example: 20.0 gives a comparison of 40.0 and the
        // text "-20:00".
        if (timeCompare == 9999 || timeCompare == 1000)
        {
            timeCompare = timeRacer * 2;
        }
        float diffTime = Mathf.Abs(timeCompare - timeRacer);

        TextMesh tmesh;
        // Equal times count as a gain and take the "-" prefix.
        if (timeCompare >= timeRacer)
        {
            tmesh = this.timerCheckpointListDown[racer.getID()];
        }
        else
        {
            tmesh = this.timerCheckpointListUp[racer.getID()];
        }

        // Turning the object off and on again restarts its enable behaviour even if the previous
        // gap is still showing; TimerAlive then keeps it for 2 seconds.
        tmesh.transform.parent.parent.gameObject.SetActive(false);
        tmesh.transform.parent.parent.gameObject.SetActive(true);
        tmesh.transform.parent.parent.GetComponent<TimerAlive>().setTimer(2.0f);

        int mil = 0;
        // The difference is split into minutes, seconds and hundredths. Example: 75.437 gives 1,
        // 15 and 43, shown as "01:15:43"; minutes are left out when 0.
        int minutes = Mathf.FloorToInt(diffTime / 60F);
        int seconds = Mathf.FloorToInt(diffTime - minutes * 60);
        mil = Mathf.FloorToInt((diffTime - minutes * 60 - seconds) * 100);
        string minutesT = string.Empty;
        if (minutes > 0)
        {
            minutesT = string.Format("{0:00}", minutes) + ":";
        }

        string sSec = string.Format("{0:00}", seconds) + ":";

        tmesh.text = string.Empty;
        if (timeCompare >= timeRacer)
            tmesh.text = "-";
        tmesh.text += minutesT + sSec + string.Format("{0:00}", mil);
    }

    /*********************/
    /* Finish menu *******/
    /*********************/

    /// <summary>
    /// Sets the vars on the rewards, stats, times and 
    /// badges of the current game
    /// </summary>
    /// <param name="r">Racer</param>
    /// <param name="finishmenu">Main object of the finish menu</param>
    public override void GetRewards(Racer r, Transform finishmenu)
    {
        Transform rewards = finishmenu.FindChild("Rewards");
        // Both paths show the target time and four lap rows; only a match adds the win or loss
        // badge, while the other path hides both badges and offers Restart.
        if (OnlineSlotManager.Instance.b && OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
        {

            SetGhostTimeRewards(r, rewards);
            for (int i = 1; i < 5; ++i)
            {
                SetLapRewards(r, i, rewards);
            }

            // Put win or lose
            SetWinLoseInfo(r, rewards);
            SetCircuitAndPlayerInfo(rewards);
        }
        else
        {
            SetGhostTimeRewards(r, rewards);
            for (int i = 1; i < 5; ++i)
            {
                SetLapRewards(r, i, rewards);
            }
            if (CircuitSlotManager.Instance.b)
            {
                SetCircuitAndPlayerInfo(rewards, false);
            }
            else if (LevelsManager.Instance.b)
            {
                SetCircuitAndPlayerInfo(rewards, false);
            }
            else
            {
                SetCircuitAndPlayerInfo(rewards);
            }
            // Set badge
            Transform Quad = rewards.parent.FindChild("FinishMenuQuad");
            Quad.FindChild("Winner").gameObject.SetActive(false);
            Quad.FindChild("Loser").gameObject.SetActive(false);

            rewards.parent.FindChild("Restart").gameObject.SetActive(true);
            rewards.parent.FindChild("Revenge").gameObject.SetActive(false);

        }

        // Runs after the menu is filled, for every mode.
        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().finishRace();

    }

    private void SetWinLoseInfo(Racer r, Transform rewards)
    {
        float time = r.getBestTimeStage();
        Transform Quad = rewards.parent.FindChild("FinishMenuQuad");

        // Winning means a best lap strictly faster than the target fixed at race start; an equal
        // time loses.
        if (initialGhostTime > time)
        {
            Quad.FindChild("Winner").gameObject.SetActive(true);
            Quad.FindChild("Loser").gameObject.SetActive(false);

            rewards.parent.FindChild("Restart").gameObject.SetActive(false);
            rewards.parent.FindChild("Revenge").gameObject.SetActive(false);
        }
        else
        {
            Quad.FindChild("Winner").gameObject.SetActive(false);
            Quad.FindChild("Loser").gameObject.SetActive(true);
            // A lost match offers Revenge instead of Restart.
            if (OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
            {
                rewards.parent.FindChild("Restart").gameObject.SetActive(false);
                rewards.parent.FindChild("Revenge").gameObject.SetActive(true);
            }
            else
            {
                rewards.parent.FindChild("Restart").gameObject.SetActive(true);
                rewards.parent.FindChild("Revenge").gameObject.SetActive(false);
            }
        }
    }

    private void SetCircuitAndPlayerInfo(Transform rewards, bool online = true)
    {
        Transform Quad = rewards.parent.FindChild("FinishMenuQuad");
        if(online){
            // In a match, the creator's name, the circuit name and a 130 by 130 profile picture
            // replace the environment image.
            if (OnlineSlotManager.Instance.viewMode == OnlineModeSlotView.matchCircuit)
            {//mostrar foto de perfil y pista de la pista online
                Quad.FindChild("Environment").gameObject.SetActive(false);

                Transform PhotoMark = rewards.parent.FindChild("PhotoMark");
                string idUser = OnlineSlotManager.Instance.onlineCircuit.idCreatorUser;
                string name = OnlineSlotManager.Instance.onlineCircuit.circuitname;
                string username = OnlineSlotManager.Instance.getCircuitSlot(-1).getCreatorName();
                PhotoMark.FindChild("PhotoMarkQuad").GetChild(0).GetComponent<TextMesh>().text = username.ToUpper();

                rewards.parent.FindChild("LineIzq").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(408) + ": " + name.ToUpper();  
                PhotoMark.GetComponent<FacebookPic>().SetFacebookPicFromDB(
                    idUser,
                    PhotoMark.FindChild("PhotoMarkQuad").FindChild("UserName").GetComponent<TextMesh>(),
                    true,
                    PhotoMark.FindChild("FacebookIcon").gameObject,
                    130,130);
            }
            else if(CircuitSlotManager.Instance.b)
            {
                Transform PhotoMark = rewards.parent.FindChild("PhotoMark");
                
                PhotoMark.gameObject.SetActive(true);

                rewards.parent.FindChild("LineIzq").gameObject.SetActive(true);
                Quad.FindChild("Environment").gameObject.SetActive(false);
                string username = OnlineSlotManager.Instance.getCircuitSlot(-1).getCreatorName();
                string circuitName = OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName();
                string completeName = circuitName + "\n" + username;

                PhotoMark.FindChild("PhotoMarkQuad").GetChild(0).GetComponent<TextMesh>().text = username.ToUpper();
                rewards.parent.FindChild("LineIzq").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(408) + ": " + circuitName.ToUpper(); 

            }
        }
        else
        {
            // Single-player levels leave the finish menu's circuit area untouched.
            if (LevelsManager.Instance.b)
            {
                // No mostramos ningún circuito en singleplayer
            }
            else
            {
                Transform PhotoMark = rewards.parent.FindChild("PhotoMark");
                PhotoMark.gameObject.SetActive(true);

                rewards.parent.FindChild("LineIzq").gameObject.SetActive(true);
                Quad.FindChild("Environment").gameObject.SetActive(false);
                string username = CircuitSlotManager.Instance.getCircuitSlot(-1).getCreatorName();
                string circuitName = CircuitSlotManager.Instance.getCircuitSlot(-1).getCircuitName().ToUpper();
                string completeName = circuitName + "\n" + username.ToUpper();

                PhotoMark.FindChild("PhotoMarkQuad").GetChild(0).GetComponent<TextMesh>().text = username.ToUpper();
                rewards.parent.FindChild("LineIzq").GetChild(0).GetChild(0).GetComponent<TextMesh>().text = LanguageManager.Instance.getText(408) + ": " + circuitName.ToUpper(); 
            }
        }
        
    }

    /// <summary>
    /// Set the info between the laps of the players in the finish menu
    /// </summary>
    /// <param name="r">Player</param>
    /// <param name="lap">Current lap</param>
    /// <param name="rewards">Render text</param>
    public void SetLapRewards(Racer r, int lap, Transform rewards)
    {
        string Var = "Lap" + lap.ToString();
        // lap is 1-based, so lap 1 reads timesPerLap[0].
        float time = timesPerLap[lap - 1];
        Transform iRaw = rewards.FindChild(Var);
        Transform iRawQuad = iRaw.FindChild(Var + "Quad");
        iRawQuad.FindChild("Time").GetComponent<TextMesh>().text = Utilities.transformTime(time, true);

        bool Negative;
        float value;

        string diferencia = string.Empty;

        // Without a stored target (1000), the gap text is the formatted 1000 with no sign, and the
        // row counts as ahead.
        if(initialGhostTime == 1000){
            value = 1000f;
            Negative = false;
        }
        else{
            // Mathf.Sign returns 1 for zero, so a lap equal to the target counts as ahead.
            // Example: target 62.0 and lap 60.5 give 1.5, shown as "-" followed by the formatted
            // 1.5, with the row highlighted.
            value = initialGhostTime - time;
            float sign = Mathf.Sign(value);
            Negative = (sign > 0) ? false : true;
            diferencia = (Negative) ? "+" : "-";
        }

        if (Negative)
        {
            diferencia += Utilities.transformTimePartial(value);
            iRaw.GetComponent<ButtonScriptQuad>().radioButton2 = false;
            iRaw.GetComponent<ButtonScriptQuad>().isSelected = false;
        }
        else
        {
            diferencia += Utilities.transformTimePartial(value);
            iRaw.GetComponent<ButtonScriptQuad>().radioButton2 = true;
            iRaw.GetComponent<ButtonScriptQuad>().isSelected = true;
        }

        iRawQuad.FindChild("Gap").GetComponent<TextMesh>().text = diferencia;

        // Exact float equality marks the row that holds the racer's best lap.
        if (r.getBestTimeStage() == time)
        {
            iRawQuad.FindChild("BestLap").gameObject.SetActive(true);
        }
        else
        {
            iRawQuad.FindChild("BestLap").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Set the value of the ghost time to beat
    /// </summary>
    /// <param name="r">Racer</param>
    /// <param name="rewards">Text of the time, must be setted</param>
    public void SetGhostTimeRewards(Racer r, Transform rewards)
    {
        // Only the local parameter is reassigned; the caller's rewards transform is unchanged.
        rewards = rewards.FindChild("RewardsQuad");
        TextMesh tiempo = rewards.FindChild("TargetTime").GetComponent<TextMesh>();
        tiempo.text = Utilities.transformTime(initialGhostTime, true);

        if (FinalScore == 0)
        {
            rewards.FindChild("Points").gameObject.SetActive(false);
            rewards.FindChild("PointsTitle").gameObject.SetActive(false);
        }
        else
        {
            rewards.FindChild("Points").GetComponent<TextMesh>().text = FinalScore.ToString();
        }
    }

    /*********************/
    /* Get info from DB 1VS1 ONLINE*/
    /*********************/

    public void WinMatchOnline(float time, float score)
    {
        // Convert.ToInt32 rounds the float score to the nearest integer, with halves going to the
        // even value.
        StartCoroutine(winMatch(
            time,
            Convert.ToInt32(score)
        ));
    }

    public void LoseMatch(float time)
    {
        StartCoroutine(losematch(
            time
        ));
    }

    /// <summary>
    /// The float time is widened to double here, and that double's string is used both in the
    /// record field and in the hash, so the two agree.
    /// </summary>
    IEnumerator losematch(double time)
    {
        LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
        // When the user is not logged in, no request is sent and only the connection error is
        // shown.
        if (LUM.isLoggedIn())
        {
            WWWForm form = new WWWForm();
            form.AddField("me_id", GamedoniaFunctionsManager.myID);
            form.AddField("user_id", OnlineSlotManager.Instance.GetCircuitData().idCreatorUser);
            
            form.AddField("record", time.ToString());
            form.AddField("circuit_id", OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName());
            // The hash is the Md5Sum of the same values concatenated in this order; changing any
            // field or the order changes it.
            string transfhash = GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.GetCircuitData().idCreatorUser + time.ToString() + OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName();
            string hash = Utilities.Md5Sum(transfhash);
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
    private void Parselosematch(WWW www)
    {
        // A transport error goes to the connection error message and the log; the response body is
        // then not parsed.
        if (!string.IsNullOrEmpty(www.error))
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            Dictionary<string, System.Object> parseResults = (Dictionary<string, System.Object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text);
            if (parseResults != null)
            {
                // The reply must contain success and error keys, or the indexer throws; each
                // counts as true only when its text is "1".
                bool success = (parseResults["success"].ToString() == "1") ? true : false;
                bool error = (parseResults["error"].ToString() == "1") ? true : false;
                // Only success without error leads back to the league view, with bWin set to
                // false; an error reply logs error_msg, and any other combination shows the
                // connection error.
                if (!success && error)
                {
                    string error_msg = parseResults["error_msg"].ToString();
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
    IEnumerator winMatch(float time, int score)
    {
        LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
        if (LUM.isLoggedIn())
        {
            WWWForm form = new WWWForm();
            form.AddField("me_id", GamedoniaFunctionsManager.myID);
            form.AddField("user_id", OnlineSlotManager.Instance.GetCircuitData().idCreatorUser);
            form.AddField("score", score.ToString());
            form.AddField("record", time.ToString());
            form.AddField("circuit_id", OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName());
            // The score is included in the hash between the user id and the time, in the same
            // order as the form fields.
            string transfhash = GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.GetCircuitData().idCreatorUser + score.ToString() + time.ToString() + OnlineSlotManager.Instance.getCircuitSlot(-1).getCircuitName();
            string hash = Utilities.Md5Sum(transfhash);
            form.AddField("hash", hash);

            WWW www = new WWW(GamedoniaFunctionsManager._WINMATCH, form);
            yield return www;
            // time is passed on so the reply handler can store it on the circuit.
            ParsewinMatch(www, time);
        }
        else
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
        }
    }
    private void ParsewinMatch(WWW www, float time)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            Debug.LogError(www.error);
        }
        else
        {
            Dictionary<string, System.Object> parseResults = (Dictionary<string, System.Object>)UnityEngine.Advertisements.MiniJSON.Json.Deserialize(www.text);
            if (parseResults != null)
            {
                bool success = (parseResults["success"].ToString() == "1") ? true : false;
                bool error = (parseResults["error"].ToString() == "1") ? true : false;
                // Here a reply with both flags equal does nothing; a missing or unparsable body
                // shows the connection error.
                if (!success && error)
                {
                    string error_msg = parseResults["error_msg"].ToString();
                    Debug.LogError(error_msg);
                    OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
                }
                else if (success && !error)
                {
                    Dictionary<string, System.Object> data = (Dictionary<string, System.Object>)parseResults["data"];
                    // The score from the server replaces the locally computed one, and this value
                    // is what SetGhostTimeRewards displays.
                    int newScore = Convert.ToInt32(data["score"]);
                    FinalScore = newScore;
                    OnlineCircuitSlot circuit = OnlineSlotManager.Instance.onlineCircuit;
                    circuit.win = true;
                    circuit.winscore = FinalScore;
                    circuit.wintime = time;
                    // The cached world record on the circuit is lowered only by a strictly faster
                    // time.
                    if (time < circuit.worldRecord)
                    {
                        circuit.worldRecord = time;
                    }
                    StartCoroutine(ReturnMenu(6));
                    ProgressionManager.Instance.setNextScene("OnlineLeagueSlotView");
                    ProgressionManager.Instance.levelName = "energy"; ;
                    ProgressionManager.Instance.bWin = true;
                    UserInfoManager.Instance.GetPlayerInfo().numCosmoramaWins++;

                    int score = FinalScore;

                    // The historic league leaderboard receives the server's score, and the
                    // league-win achievement is set to 100.
                    SceneManager.Instance.socialPlay.UpdateLeaderboardScore(SceneManager.Instance.socialPlay._LEAD_HISTORIC_LEAGUE, FinalScore, false);
                    SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._ONLINELEAGUEWIN_1, 100d);

                }
            }
            else
            {
                OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
            }

        }
    }
}
