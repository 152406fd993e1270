using UnityEngine;

public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval


	void Start()
	{
		DontDestroyOnLoad(this);
		
		// Without a GUIText the script disables itself, so Update never runs.
		if (!GetComponent<GUIText>())
		{
			enabled = false;
			return;
		}
		
		timeleft = updateInterval;	
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate scaled by timeScale; two 0.02 s frames at scale 1 add 50
		// each and average 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			GetComponent<GUIText>().text = format;

			if (fps < 10)
				GetComponent<GUIText>().material.color = Color.red;
			else if (fps < 30)
				GetComponent<GUIText>().material.color = Color.yellow;
			else
				GetComponent<GUIText>().material.color = Color.green;

			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
