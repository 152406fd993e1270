using UnityEngine;
using System;

public class DailyChallenge : MonoBehaviour
{
	private DateTime dateLast;
	private bool completed; //shows if user is eligible to get reward
	public int hoursRate = 1; //set the minimum amount of hours to complete challenge again

	// Use this for initialization
	void Start ()
	{
		dateLast = Convert.ToDateTime (UserInfoManager.Instance.GetPlayerInfo ().dateLastDailyChallengeUpdate);
		completed = UserInfoManager.Instance.GetPlayerInfo ().lastDailyChallengeCompleted;
	}
	
	// Update is called once per frame
	void Update ()
	{
		DateTime date = DateTime.Now;
		TimeSpan timeDifference = date.Subtract (dateLast);

		float elapsedTime = (float)timeDifference.TotalHours;
		// Strictly greater, so with hoursRate 1 a refresh fires only after more than 60 minutes;
		// resetting dateLast keeps it from firing every frame.
		if (elapsedTime > hoursRate) {
			//Date time of the last daily challenge has been completed
			//by the user is being updated
			dateLast = DateTime.Now;
			// The saved string is read back by Convert.ToDateTime in Start, so both use the
			// current culture's format; if the culture changes between sessions, parsing can fail.
			UserInfoManager.Instance.UpdateDateDailyChallenge (UserInfoManager.Instance.GetPlayerInfo ().name, dateLast.ToString ());
		}
	}
}
