/*
 * Countdown for the player's own league circuit. Unlike the league timer it stays still until the
 * server has answered, which sets bUpdate. When it expires it returns to the OnlineLeague scene.
 * Request and server errors show the online connection error message. The request is sent only
 * when the player has a circuit and is logged in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System;
using CielaSpike;

public class TimerLeagueCircuit : MonoBehaviour {
	public TextMesh days;
	public TextMesh hours;
	public TextMesh minutes;
	public TextMesh seconds;
	public	decimal	timeToEndLeagueCircuit = -1;
	private bool bUpdate;
	

	// Use this for initialization
	void Start () {
		bUpdate = false;
		UpdateTimeToEndCircuit();
	}
	
	// Update is called once per frame
	void Update () {
		// Before a successful response nothing counts down or is drawn.
		if (bUpdate) {
			timeToEndLeagueCircuit -=  Convert.ToDecimal(Time.deltaTime);
			
			if (timeToEndLeagueCircuit <= 0) {
				timeToEndLeagueCircuit = -1;
				// At expiry the count is pinned at -1 and the OnlineLeague scene is requested.
				SceneManager.Instance.changeScene("OnlineLeague");
			}
			Utilities.transformTimeDateFormat2Center(timeToEndLeagueCircuit, days, hours, minutes, seconds);
		}
	}

	void UpdateTimeToEndCircuit() {
		// Without the player's own circuit no request is made, and the timer never starts.
		if (OnlineSlotManager.Instance.myOnlineCircuit != null) {
			StartCoroutine(gettimetoendleaguecircuit());		
		}
	}

	IEnumerator gettimetoendleaguecircuit()
	{
		LoginUserManager LUM = UserInfoManager.Instance.GetComponent<LoginUserManager>();
		
		if (LUM.isLoggedIn())
		{
			WWWForm form = new WWWForm();
			form.AddField("user_id",GamedoniaFunctionsManager.myID);
			form.AddField("circuit_id", OnlineSlotManager.Instance.myOnlineCircuit.circuitname);
			Debug.Log ("user_id: " + GamedoniaFunctionsManager.myID);
			Debug.Log ("circuit_id: " + OnlineSlotManager.Instance.myOnlineCircuit.circuitname);
			
			// The hash covers user id and circuit name joined, so id "42" with circuit "abc"
			// hashes "42abc".
			string hash = Utilities.Md5Sum(GamedoniaFunctionsManager.myID + OnlineSlotManager.Instance.myOnlineCircuit.circuitname);
			form.AddField("hash", hash);
			
			WWW www = new WWW(GamedoniaFunctionsManager._GETIMETOENDLEAGUECIRCUIT, form);
			yield return www;
			
			Parsegettimetoendleaguecircuit(www);		
		}
	}
	
	void Parsegettimetoendleaguecircuit(WWW www) {
		
		if (!string.IsNullOrEmpty(www.error)) {
			OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
			Debug.LogError(www.error);
			return;
		}
		
		var dict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
		
		if (dict != null) {
			bool success = dict["success"].ToString() == "1" ? true : false;
			bool error = dict["error"].ToString() == "1" ? true : false;
			
			if (!success && error) {
				string error_msg = dict["error_msg"].ToString();
				Debug.LogError(error_msg);
				OnlineSlotManager.Instance.OnlineMessages.StartConnectionError();
			} 
			else
				if (success && !error) {
				Debug.Log ("getleaguecircuit ok");
				Dictionary<string, object> data = (Dictionary<string, object>)dict["data"];
				
				// Seconds are read as a 32-bit integer here, so the server value must fit in
				// Int32.
				int seconds = Convert.ToInt32(data["seconds"]);
				timeToEndLeagueCircuit = (decimal)seconds;
				// Starting the countdown only after the value is stored keeps Update from acting
				// on the initial -1.
				bUpdate = true;
			}
		}
	}
}
