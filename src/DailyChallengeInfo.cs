using UnityEngine;
using System;

/// <summary>
/// State of the daily challenges, kept in PlayerPrefs: the day they belong to, which difficulties
/// ('E', 'M', 'H') were won that day, the daily level played last and whether its prize is still
/// to be claimed. A difficulty pays its prize only the first time it is won each day.
/// </summary>
public class DailyChallengeInfo
{
	public static readonly char[] DIFFICULTIES = new char[] { 'E', 'M', 'H' };

	public LevelDailyChallenge dailyLevel;
	public string date = string.Empty;
	public bool[] completed = new bool[3];
	public bool winLastMatch;

	public void ReadDailyInfoPlayerPref()
	{
		date = PlayerPrefs.GetString("DailyDate", string.Empty);
		for (int i = 0; i < DIFFICULTIES.Length; i++) {
			completed[i] = PlayerPrefs.GetInt("DailyCompleted" + DIFFICULTIES[i], 0) == 1;
		}
		winLastMatch = PlayerPrefs.GetInt("DailyWinLastMatch", 0) == 1;

		// The level played last is rebuilt so a prize won before closing the game can be claimed.
		string difficulty = PlayerPrefs.GetString("DailyDifficulty", string.Empty);
		if (difficulty != string.Empty && dailyLevel == null) {
			dailyLevel = new LevelDailyChallenge(PlayerPrefs.GetInt("DailySector", 0), Array.IndexOf(DIFFICULTIES, difficulty[0]) + 1, PlayerPrefs.GetInt("DailyCircuit", 1), difficulty[0]);
		}
		checkDay();
	}

	public void WriteDailyChallengeInfo()
	{
		checkDay();
		PlayerPrefs.SetString("DailyDate", date);
		for (int i = 0; i < DIFFICULTIES.Length; i++) {
			PlayerPrefs.SetInt("DailyCompleted" + DIFFICULTIES[i], completed[i] ? 1 : 0);
		}
		PlayerPrefs.SetInt("DailyWinLastMatch", winLastMatch ? 1 : 0);
		if (dailyLevel != null) {
			PlayerPrefs.SetString("DailyDifficulty", dailyLevel.GetDifficulty().ToString());
			PlayerPrefs.SetInt("DailySector", dailyLevel.getSectorID());
			PlayerPrefs.SetInt("DailyCircuit", dailyLevel.circuitID);
		}
	}

	/// <summary>
	/// End of a daily race: a first win of that difficulty today leaves its prize to claim.
	/// </summary>
	public void setWinLastMatch(bool b)
	{
		checkDay();
		int d = Array.IndexOf(DIFFICULTIES, dailyLevel.GetDifficulty());
		winLastMatch = b && !completed[d];
		if (b) {
			completed[d] = true;
		}
	}

	/// <summary>
	/// Number of the day (days since 0001-01-01), which chooses the day's circuits.
	/// </summary>
	public static int GetDayNumber()
	{
		return (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
	}

	/// <summary>
	/// A new day clears the wins of the day before.
	/// </summary>
	private void checkDay()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (date != today) {
			date = today;
			for (int i = 0; i < completed.Length; i++) {
				completed[i] = false;
			}
		}
	}
}
