/*
 * Countdown to the end of the current league, shown across day, hour, minute and second
 * TextMeshes. Start asks the server for the remaining seconds through a coroutine. Update
 * subtracts frame time and reformats the display. When the count reaches zero it is reset to -1
 * and a new request is made, and a successful response replaces the count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System;
using CielaSpike;

public class TimerLeague : MonoBehaviour {
	public TextMesh days;
	public TextMesh hours;
	public TextMesh minutes;
	public TextMesh seconds;
	public	decimal	timeToEndLeague = -1;


	// Use this for initialization
	void Start () {
		UpdateTimeToEnd();
	}
	
	// Update is called once per frame
	void Update () {
		timeToEndLeague -=  Convert.ToDecimal(Time.deltaTime);

		if (timeToEndLeague <= 0) {
			// Until a response sets a positive value, the count stays at or below zero, so a
			// request is started again on each frame.
			timeToEndLeague = -1;
			UpdateTimeToEnd();
		}
		Utilities.transformTimeDateFormat2(timeToEndLeague, days, hours, minutes, seconds);
	}

	void UpdateTimeToEnd() {
		StartCoroutine(gettimetoendleague());
	}

	IEnumerator gettimetoendleague()
	{
		LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();

		// With no logged-in user, no request is sent and the count is left as it is.
		if (LUM.isLoggedIn())
		{
			WWWForm form = new WWWForm();
			string hash = Utilities.Md5Sum(string.Empty);
			
			form.AddField("hash", hash);

			WWW www = new WWW(GamedoniaFunctionsManager._GETTIMETOENDLEAGUE, form);
			yield return www;
			
			Parsegettimetoendleague(www);
		}
	}

	void Parsegettimetoendleague(WWW www) {

		if (!string.IsNullOrEmpty(www.error)) {
			Debug.LogError(www.error);
			return;
		}

		var dict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
		
		if (dict != null) {
			// Success and error flags arrive as "1" strings; a response without these keys throws
			// KeyNotFoundException.
			bool success = dict["success"].ToString() == "1" ? true : false;
			bool error = dict["error"].ToString() == "1" ? true : false;
			
			if (!success && error) {
				string error_msg = dict["error_msg"].ToString();
				Debug.LogError(error_msg);
			} 
			else
				if (success && !error) {
				
				Dictionary<string, object> data = (Dictionary<string, object>)dict["data"];

				// The server's seconds value becomes the new countdown, replacing whatever was
				// left.
				Int64 seconds = Convert.ToInt64(data["seconds"]);
				timeToEndLeague = Convert.ToDecimal(seconds);
			}
		}
	}
}
