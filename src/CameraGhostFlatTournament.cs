/*
 * Eases a camera toward a fixed offset from its target and turns it to face the target, each
 * physics step.
 */
using UnityEngine;
using System.Collections;                                  // Required to create IEnumerator. 

public class CameraGhostFlatTournament : MonoBehaviour {

	public Transform target;
	public Vector3 offset = new Vector3 (2.33f,5f,-6f);
	
	public float inertia = 0.3f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		var finalPosition = transform.position;
		// Offset x and z follow the target's right and forward axes, but height uses world up, so
		// the camera stays level when the target tilts.
		var targetPosition = target.position + 
										offset.x * target.right + 
										offset.z * target.forward +
										Vector3.up*offset.y;

		// With inertia 0.3, each step closes 30% of the remaining gap, both here and for rotation.
		transform.position = Vector3.Lerp(finalPosition,targetPosition,inertia);

		var finalRotation = transform.rotation;
		var targetRotation = Quaternion.LookRotation(target.position - transform.position);
		
		transform.rotation = Quaternion.Lerp(finalRotation,targetRotation,inertia);

	}
}
