/*
 * Shows a time in seconds as minutes, seconds and hundredths across three TextMesh objects, with
 * -1 meaning no time.
 */
using UnityEngine;

public class RecordTimer : MonoBehaviour {

	public float time;

	public GameObject secondsGO;
	public GameObject minutesGO;
	public GameObject microGO;

	// Use this for initialization
	void Awake () {
		time = -1;
		UpdateTimer();
	}
	
	public void SetTime(float t)
	{
		time = t;
		UpdateTimer();
	}

	public void UpdateTimer()
	{
		int microsec;

		// For 125.5: minutes is 2, seconds is 5 and hundredths is 50.
		int minutes = Mathf.FloorToInt(time / 60f);
		int seconds = Mathf.FloorToInt(time - (minutes * 60));

		microsec = Mathf.FloorToInt((time - (minutes*60)- seconds) * 100f);

		string minSt;
		string secSt;
		string microSt;

		// Awake sets -1, so a timer that was never given a value shows dashes.
		if(time == -1)
		{
			minSt = "- :";
			secSt = "- :";
			microSt = "-";
		}
		else
		{
			minSt = string.Format("{0:00}", minutes) + ":";
			secSt = string.Format("{0:00}", seconds) + ":";
			microSt = string.Format("{0:00}", microsec); 
		}

		minutesGO.GetComponent<TextMesh>().text = minSt;
		secondsGO.GetComponent<TextMesh>().text = secSt;
		microGO.GetComponent<TextMesh>().text = microSt;
	}
}
