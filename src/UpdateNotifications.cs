/*
 * On start, refreshes notifications through NotificationsManager, then, if
 * WeekendTournamentManager on UserInfoManager returns a next tournament, converts its
 * seconds-to-start to an int.
 */
using UnityEngine;
using System;

public class UpdateNotifications : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        NotificationsManager.Instance.updateNotifications();
        if (UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetNextTournament() != null)
        {
            int val = Convert.ToInt32(UserInfoManager.Instance.GetComponent<WeekendTournamentManager>().GetNextTournament().GetSecondsToStart()); 
        }
	}
	
}
