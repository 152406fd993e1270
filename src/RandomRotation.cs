/*
 * Spins the object about its own up, right and forward axes, each at a rate picked once at start.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	float random1, random2, random3;

	void Start () {
		// Each rate falls between 0.01 and 10 degrees per second.
		random1 = Random.Range (0.01f, 10.0f);
		random2 = Random.Range (0.01f, 10.0f);
		random3 = Random.Range (0.01f, 10.0f);
	}

	void Update () {
		transform.Rotate (transform.up, random1 * Time.deltaTime);
		transform.Rotate (transform.right, random2 * Time.deltaTime);
		transform.Rotate (transform.forward, random3 * Time.deltaTime);
	}
}
