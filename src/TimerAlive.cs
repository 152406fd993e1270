using UnityEngine;

/// <summary>
/// Se encarga de desactivar el GameObject en el cual esta tras timer segundo.
/// </summary>
public class TimerAlive : MonoBehaviour {
	
	//timer
	public float timer;

	/// <summary>
	/// Counts down every frame. Once the timer reaches zero or below, the object hides itself, and
	/// Update stops running with it.
	/// </summary>
	void Update () {
		timer -= Time.deltaTime;
		if (gameObject.activeSelf){
			if(timer <= 0){
				gameObject.SetActive(false);
			}
		}
	}

	//establecer el timer
	public void setTimer(float t = 2){
		timer = t;
	}

}
