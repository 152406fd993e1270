/*
 * Shows the finger object while racer 0's CarSimpleController has timeAutoRespawn above 3 and its
 * ia flag is false, and hides it otherwise. Nothing changes while the controller is missing.
 */
using UnityEngine;

public class RespawnTuto : MonoBehaviour {

	public GameObject finger;
	public CarSimpleController csc;

	void Start () {
		csc = RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>();

	}

	void Update(){
		if(csc != null){
			if(csc.timeAutoRespawn > 3 && !csc.ia){
				if(!finger.activeSelf)
					finger.SetActive(true);
			}
			else{
				if(finger.activeSelf) finger.SetActive(false);
			}
		}
	}
}
