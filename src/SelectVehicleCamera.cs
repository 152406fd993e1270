/*
 * On start, finds the object named "Plataforma" and resets its rotation; restartCamera repeats the
 * reset.
 */
using UnityEngine;

public class SelectVehicleCamera : MonoBehaviour {

	public Transform target;
	// Use this for initialization
	void Start () {
		target = GameObject.Find("Plataforma").transform;
		restartCamera();
	}
	
	public void restartCamera(){
		target.transform.rotation = Quaternion.identity;
	}
}
