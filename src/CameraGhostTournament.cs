/*
 * Eases a camera toward a fixed offset from its target and turns it to face the target, each
 * physics step.
 */
using UnityEngine;
using System.Collections;                                  // Required to create IEnumerator. 

public class CameraGhostTournament : MonoBehaviour {

	public Transform target;
	public Vector3 offset = new Vector3 (2.33f,5f,-6f);
	
	public float inertia = 0.3f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		var finalPosition = transform.position;
		// Height runs along target.up rather than world up, so the camera pitches and rolls with
		// the target, e.g. staying above it on a banked slope.
		var targetPosition = target.position + 
										offset.x * target.right + 
										offset.z * target.forward +
										target.up*offset.y;

		transform.position = Vector3.Lerp(finalPosition,targetPosition,inertia);

		var finalRotation = transform.rotation;
		var targetRotation = Quaternion.LookRotation(target.position - transform.position);
		
		transform.rotation = Quaternion.Lerp(finalRotation,targetRotation,inertia);

	}
}
