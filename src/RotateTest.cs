using UnityEngine;

public class RotateTest : MonoBehaviour {
	public float vel=1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates vel radians per second about the object's own up axis.
		transform.RotateAround(transform.up, Time.deltaTime*vel);
	}
}
