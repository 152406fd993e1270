/*
 * Each frame, shows a countdown in days, hours, minutes and seconds: to the end of the current
 * tournament, otherwise to the start of the next one, otherwise blank text.
 */
using UnityEngine;
using System;

public class WeekendTournamentTimer : MonoBehaviour {
	public TextMesh days;
	public TextMesh hours;
	public TextMesh minutes;
	public TextMesh seconds;
	WeekendTournamentManager WTM;

	void Awake () {
		WTM = FindObjectOfType<WeekendTournamentManager> ();
	}
	
	void Update () {
		if (WTM.GetCurrentTournament () != null) {
			decimal timeLeft = Convert.ToDecimal(WTM.GetCurrentTournament ().GetSecondsToEnd());
			// Zero or negative time is passed to the formatter as -1, so both 0 and -12 seconds
			// become -1.
			timeLeft = timeLeft <= 0 ? -1 : timeLeft;
			Utilities.transformTimeDateFormat2Center (timeLeft, days, hours, minutes, seconds);
		} else if (WTM.GetNextTournament () != null) {
			decimal timeLeft = Convert.ToDecimal(WTM.GetNextTournament ().GetSecondsToStart());
			timeLeft = timeLeft <= 0 ? -1 : timeLeft;
			Utilities.transformTimeDateFormat2Center (timeLeft, days, hours, minutes, seconds);
		} else {
			days.text = string.Empty;
			hours.text = string.Empty;
			minutes.text = string.Empty;
			seconds.text = string.Empty;
		}
	}
}
