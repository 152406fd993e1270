using UnityEngine;
using System.Collections;

public class CountDown : MonoBehaviour {


	public float time=4;

	// Update is called once per frame
	void Update () {
	
		time-=Time.deltaTime;

		// Once the animation plays and the game has not started, the start is scheduled once: the
		// script disables itself and its coroutine runs on.
		if (GetComponent<Animation> ().isPlaying == true) {
			if(GameRulesManager.Instance.rules.isGameStart()==false) {
				StartCoroutine (WaitForTimeAndDestroy (3,4));
				enabled = false;
			}
		}
	}
	

	/// <summary>
	/// Starts the game after timeStart seconds, then destroys this object once waitTime seconds
	/// have passed in total.
	/// </summary>
	public IEnumerator WaitForTimeAndDestroy(float timeStart, float waitTime)
	{
		yield return new WaitForSeconds (timeStart);
		GameRulesManager.Instance.rules.StartGame ();
		yield return new WaitForSeconds (waitTime-timeStart);
        Destroy(this.gameObject);
	}



}
