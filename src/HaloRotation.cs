using UnityEngine;

public class HaloRotation : MonoBehaviour {
	public float rotationForce=10f;
	// Update is called once per frame
	void Update () {
		// The step is per frame, not scaled by deltaTime, so spin speed follows frame rate.
		transform.Rotate(transform.up*rotationForce);
	}
}
