using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Race against the computer racers of SingleRaceData over numLaps laps. Ranks are worked out every
/// frame from laps, track triggers passed and distance to the next checkpoint; racers that have
/// finished keep their finishing order and eliminated racers go last. The first three places earn
/// a medal and open the next level, first place wins.
/// </summary>
public class SingleRace : GameRules
{
	#region PUBLIC VARIABLES
	//Players plus computer racers still in the race
	public int totalNumPlayers;
	//Rank shown on each player's HUD
	public Position[] rankGUI;
	#endregion

	#region PRIVATE VARIABLES
	protected List<Racer> finishers = new List<Racer>();
	private int numPlayersEnd = 0;

	protected List<TextMesh> numLapsGUI = new List<TextMesh>();
	protected List<TextMesh> numLapsTotalGUI = new List<TextMesh>();
	protected List<RecordTimer> bestTimeGUI = new List<RecordTimer>();
	protected List<RecordTimer> chronoGUI = new List<RecordTimer>();
	protected List<VelocityGUI> velocityGUI = new List<VelocityGUI>();
	#endregion

	#region PUBLIC METHODS
	public override void Awake()
	{
		base.Awake();

		SingleRaceData data = (SingleRaceData)GRData;
		totalNumPlayers = GRData.numPlayers + data.numIaPlayers;
		RacerManager.Instance.setNumRacers(totalNumPlayers);
		RacerManager.Instance.startRacers(data.iaPlayers, data.skinsIA, data.difficultyIA);
	}

	protected override void Start()
	{
		base.Start();

		Level lActual = LevelsManager.Instance.getLevelSelected();
		// -1 means no record yet.
		float record = -1f;
		if (lActual.GetType().ToUpper() == "LEVEL")
			record = UserInfoManager.Instance.GetLevelUser(lActual.getUniqueName()).timeRecord;

		rankGUI = new Position[GRData.numPlayers];
		for (int i = 0; i < GRData.numPlayers; i++)
		{
			rankGUI[i] = HUDList[i].transform.FindChild("Position").GetComponent<Position>();

			numLapsGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("LapsQuad").FindChild("Lap").GetComponent<TextMesh>());
			numLapsGUI[i].text = "1";
			numLapsTotalGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Laps").FindChild("TotalLaps").GetChild(0).GetChild(0).GetComponent<TextMesh>());
			numLapsTotalGUI[i].text = GRData.numLaps.ToString();

			bestTimeGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetChild(0).FindChild("Record").GetComponent<RecordTimer>());
			bestTimeGUI[i].SetTime(record);
			RacerManager.Instance.getRacer(i).setBestTime(record);

			chronoGUI.Add(HUDList[i].transform.FindChild("Right").FindChild("LapTime").GetComponent<RecordTimer>());
			chronoGUI[i].SetTime(0f);

			velocityGUI.Add(HUDList[i].transform.FindChild("Left").FindChild("Speed").GetComponent<VelocityGUI>());
			velocityGUI[i].setRacer(RacerManager.Instance.getRacer(i).getVehicle().GetComponent<Rigidbody>());
		}
	}

	public override void LateUpdate()
	{
		if (gameStart && !gameEnd)
		{
			UpdateRanks();

			for (int i = 0; i < GRData.numPlayers; i++)
			{
				Racer r = RacerManager.Instance.getRacer(i);
				if (!r.isEliminated())
				{
					rankGUI[i].UpdatePosition(r.getRank() + 1, totalNumPlayers);
					if (!r.isFinished())
						chronoGUI[i].SetTime(r.getTimeLap());
				}
			}
		}
	}

	/// <summary>
	/// Finish line: one more lap. A racer past the last lap has finished; the race ends when every
	/// player has.
	/// </summary>
	public override void MetaPass(Racer r)
	{
		if (r.isFinished() || r.isEliminated())
			return;

		r.addLap();
		if (r.getRank() == 0)
			r.alwaysFirst++;

		float old_time = r.getBestTime();
		bool newRecord = r.setBestTime();
		if (!r.isIA())
		{
			if (newRecord)
			{
				bestTimeGUI[r.getID()].SetTime(r.getTimeLap());
				// A first lap is no record to announce.
				if (old_time != -1f)
				{
					StartCoroutine(ShowMessage(LanguageManager.Instance.getText(60), 0f, 2f, r, true));
					r.newRecord = true;
				}
			}
			if (r.getLap() <= GRData.numLaps)
				numLapsGUI[r.getID()].text = r.getLap().ToString();
		}
		r.setTimeLap(0f);

		if (GRData.finishWithObj && r.getLap() > GRData.numLaps)
		{
			RacerEnd(r);
		}

		if (TracksManager.Instance.isOpen())
		{
			// On open tracks the finish line also teleports the vehicle back to the start.
			r.getVehicle().GetComponent<CarSimpleController>().metaTeleport();
		}
	}

	public override void EndGame(int timeMenu, bool finished = false)
	{
		// Guard so the end runs only once.
		if (!gameEnd)
		{
			base.EndGame(timeMenu, finished);
			RacerManager.Instance.enableRacers(false);
			if (finished)
			{
				if (LevelsManager.Instance.getLevelSelected() is LevelDailyChallenge)
					StartCoroutine(ReturnMenuDailyChallenge(timeMenu));
				else
					StartCoroutine(ReturnMenu(timeMenu));
			}
		}
	}

	/// <summary>
	/// Bonus frames, coins, level result (rank 0-2, or -1 without a medal) and save.
	/// </summary>
	public override void GetRewards(Racer r, Transform finishmenu)
	{
		string idLevel = LevelsManager.Instance.getLevelSelected().getUniqueName();
		int coins = 0;
		perfectRace = true;

		Transform rewards = finishmenu.FindChild("Rewards");

		coins += RewardsLevelCompletedFirsTime(r, rewards);
		coins += RewardsLevelCompleted(r, rewards);
		coins += RewardsAlwaysFirst(r, rewards);
		coins += Rewards360degrees(r, rewards);
		coins += RewardsCleanRace(r, rewards);
		coins += RewardsPerfectGO(r, rewards);
		// RewardsDaily takes the running total, so it goes last.
		coins += RewardsDaily(rewards, coins);

		if (perfectRace)
		{
			SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._PERFECTRACE, 100);
		}

		// Skin 3 doubles the total.
		if (r.getVehicle().GetComponent<SkinSelector>().skinSelected == 3)
		{
			coins *= 2;
		}

		SetTotalCoins(coins);

		int rank = GetLevelRank(r);
		ProgressionManager.Instance.unlock(rank != -1);
		UserInfoManager.Instance.UpdateLevel(idLevel, rank, r.getBestTime());
		UserInfoManager.Instance.CreateXML();

		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().finishRace();
	}

	/// <summary>
	/// Coins by place: 100, 75 and 50 for the medals, none otherwise.
	/// </summary>
	public override int RewardsLevelCompleted(Racer r, Transform rewards)
	{
		int rank = GetLevelRank(r);
		Transform bg2 = rewards.FindChild("BonusFrame2");
		ButtonScriptQuad bq2 = bg2.GetChild(0).GetComponent<ButtonScriptQuad>();
		TextMesh coinBonus = bg2.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		BonusFrame frame = bg2.GetComponent<BonusFrame>();

		int coins = 0;
		if (rank != -1)
		{
			coins = 100 - 25 * rank;
			frame.SetValues(coinBonus, bq2, true, coins);
		}
		else
		{
			frame.SetValues(coinBonus, bq2, false, coins);
			perfectRace = false;
		}
		rewards.GetComponent<Rewards>().framesRewards.Add(frame);

		return coins;
	}

	/// <summary>
	/// The medal of the place (finish menu children 0-2: gold, silver, bronze), the level texts, and
	/// 200 coins the first time the level gets a medal.
	/// </summary>
	public override int RewardsLevelCompletedFirsTime(Racer r, Transform rewards)
	{
		Level lActual = LevelsManager.Instance.getLevelSelected();
		int rank = GetLevelRank(r);
		int coins = 0;
		int pos = UserInfoManager.Instance.GetLevelUser(lActual.getUniqueName()).pos;

		Transform finishmenu = rewards.parent;
		TextMesh bestlap = finishmenu.FindChild("FinishMenuQuad").GetChild(1).GetComponent<TextMesh>();

		if (rank != -1)
		{
			StartCoroutine(ShowMedal(finishmenu.GetChild(rank).gameObject, 1f));
			if (pos == -1)
			{
				coins = 200;
			}
			bestlap.text = LanguageManager.Instance.getText(238);
		}
		else
		{
			bestlap.text = LanguageManager.Instance.getText(239);
			perfectRace = false;
		}

		TextMesh environmentText = finishmenu.FindChild("FinishMenuQuad").FindChild("Environment").GetComponent<TextMesh>();
		environmentText.text = LanguageManager.Instance.getText(82) + "   " + lActual.getSectorID() + "  -  " + lActual.getId().ToString();
		TextMesh timeText = finishmenu.FindChild("FinishMenuQuad").FindChild("Time").GetComponent<TextMesh>();
		timeText.text = "BEST LAP   " + Utilities.transformTime(r.getBestTimeStage(), true);

		Transform bg1 = rewards.FindChild("BonusFrame1");
		BonusFrame frame = bg1.GetComponent<BonusFrame>();
		ButtonScriptQuad bq1 = bg1.GetChild(0).GetComponent<ButtonScriptQuad>();
		TextMesh coinBonus = bg1.FindChild("CoinIcon").GetChild(0).GetChild(0).GetComponent<TextMesh>();
		frame.SetValues(coinBonus, bq1, coins > 0, coins);
		rewards.GetComponent<Rewards>().framesRewards.Add(frame);

		return coins;
	}
	#endregion

	#region PRIVATE METHODS
	/// <summary>
	/// A player past the line: finish message, and win (first place) or lose.
	/// </summary>
	private void RacerEnd(Racer r)
	{
		r.endRace();
		finishers.Add(r);
		r.setRank(finishers.Count - 1);

		if (r.isIA())
			return;

		numPlayersEnd++;
		StartCoroutine(ShowMessage(LanguageManager.Instance.getText(98), 0f, 2f, r, true));
		if (r.getRank() == 0)
		{
			StartCoroutine(AudioManager.Instance.EndRace(true));
			StartCoroutine(ShowMessage(LanguageManager.Instance.getText(99), 2f, 2f, r, true));
			selectContinuetArrows();
			UserInfoManager.Instance.GetPlayerInfo().numCosmoramaWins++;
			win = true;
		}
		else
		{
			StartCoroutine(AudioManager.Instance.EndRace(false));
			StartCoroutine(ShowMessage(LanguageManager.Instance.getText(409), 2f, 2f, r, true));
		}

		if (numPlayersEnd == GRData.numPlayers)
		{
			SaveRecordTimeXML(r.getBestTime());
			EndGame(6, true);
		}
	}

	/// <summary>
	/// Rank kept for the level: the place 0-2 when it earns a medal, -1 otherwise.
	/// </summary>
	protected int GetLevelRank(Racer r)
	{
		if (r.isEliminated() || r.getRank() > 2)
			return -1;
		return r.getRank();
	}

	private void UpdateRanks()
	{
		List<Racer> order = new List<Racer>(RacerManager.Instance.racers.Values);
		order.Sort(CompareProgress);
		for (int k = 0; k < order.Count; k++)
		{
			order[k].setRank(k);
		}
	}

	/// <summary>
	/// Ahead first: not eliminated, then finished in finishing order, then more laps, more track
	/// triggers and less distance to the next checkpoint; the id settles ties.
	/// </summary>
	private int CompareProgress(Racer a, Racer b)
	{
		if (a.isEliminated() != b.isEliminated())
			return a.isEliminated() ? 1 : -1;
		int fa = finishers.IndexOf(a);
		int fb = finishers.IndexOf(b);
		if ((fa == -1) != (fb == -1))
			return fa == -1 ? 1 : -1;
		if (fa != fb)
			return fa.CompareTo(fb);
		if (a.getLap() != b.getLap())
			return b.getLap().CompareTo(a.getLap());
		if (a.getNumTriggers() != b.getNumTriggers())
			return b.getNumTriggers().CompareTo(a.getNumTriggers());
		if (a.getDistanceNextCheck() != b.getDistanceNextCheck())
			return a.getDistanceNextCheck().CompareTo(b.getDistanceNextCheck());
		return a.getID().CompareTo(b.getID());
	}
	#endregion
}
