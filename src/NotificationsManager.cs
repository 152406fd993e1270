/*
 * Schedules local notifications titled "Cosmic News" in three slots, numbered 1, 2 and 3. The
 * three fixed-text senders use those slots, and updateNotifications uses the same slots with
 * localized texts, tournament timings and the same black colour.
 */
using UnityEngine;
using System;

public class NotificationsManager : MonoBehaviour {


	private static NotificationsManager _instance = null;
	void Start () {
	
	}

	public static NotificationsManager Instance
	{
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = GetComponent<NotificationsManager>();
		transform.name = "(Singleton)"+transform.name;
		DontDestroyOnLoad (this);
	}

	public void sendDailyEventAndChestNotification() {
		string desc = string.Empty;
		// The upper bound is exclusive for ints, so num is 0 or 1 and one of the two messages is
		// chosen.
		int num = UnityEngine.Random.Range (0, 2);
		switch (num) {
		case 0:
			desc = "You have a new avaliable bonus Chest!";
			break;
		case 1:
			desc = "New Daily Challenge available!";			
			break;
		}

		Color c = Color.black;

		LocalNotification.SendNotification (1, 28800, "Cosmic News",
			desc, c); //8h

	}

	public void sendDailyRewardNotification() {
		Color c = Color.black;

		// 86400 seconds is 24 hours.
		LocalNotification.SendNotification (2, 86400, "Cosmic News",
			"Remember to claim your daily bonus!", c);
	}
	public void sendLongTimeNotification() {
		Color c = Color.black;

		// 604800 seconds is seven days.
		LocalNotification.SendNotification (3, 604800, "Cosmic News",
			"Tons of challenges are waiting for you, let's race!", c);
	}

	public void updateNotifications() {

		string txt = LanguageManager.Instance.getText (492);
		string txt2 = LanguageManager.Instance.getText (516);
		string txt3 = LanguageManager.Instance.getText (506);

		Color c = Color.black;

		// Slot 1 is set to fire when the next tournament starts, with its seconds rounded to an
		// int.
		if (UserInfoManager.Instance.GetComponent<WeekendTournamentManager> ().GetNextTournament () != null) {
			
			int t = Convert.ToInt32 (UserInfoManager.Instance.GetComponent<WeekendTournamentManager> ().GetNextTournament ().GetSecondsToStart ());

			LocalNotification.SendNotification (1, t, "Cosmic News",
				txt, c);
		}

		// Slot 2 is set to fire when the current tournament ends.
		if (UserInfoManager.Instance.GetComponent<WeekendTournamentManager> ().GetCurrentTournament () != null) {
			
			int t = Convert.ToInt32 (UserInfoManager.Instance.GetComponent<WeekendTournamentManager> ().GetCurrentTournament ().GetSecondsToEnd ());

			LocalNotification.SendNotification (2, t, "Cosmic News",
				txt2, c);
		}

		new WaitForEndOfFrame ();

		LocalNotification.SendNotification (3, 28800, "Cosmic News",
			txt3, c);//28800 seconds equals 8 hours

		new WaitForEndOfFrame ();
	}
}
