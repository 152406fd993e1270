/*
 * Chase camera that eases toward an offset from its target and turns to face it each physics step.
 * FlatCam picks whether the height offset uses world up or the target's own up axis.
 */
using UnityEngine;
using System.Collections; // Required to create IEnumerator.

public class CameraGhostTournamentEVO : MonoBehaviour {

	public Transform target;
	public Vector3 offset = new Vector3(2.33f, 5f, -6f);
	
	public float inertia = 0.3f;
	/// <summary>
	/// Read on every FixedUpdate, so switching it takes effect on the next physics step.
	/// </summary>
	public bool FlatCam = true;

	// Use this for initialization
	void Start() {

	}

	void FixedUpdate() {
		if (FlatCam)
		{
			var finalPosition = transform.position;
			// World-up height keeps the camera level whatever the target's tilt.
			var targetPosition = target.position + 
				offset.x * target.right + 
					offset.z * target.forward +
				Vector3.up*offset.y;

			transform.position = Vector3.Lerp(finalPosition, targetPosition, inertia);

			var finalRotation = transform.rotation;
			// The look direction uses the position already moved this step, so the camera aims
			// from where it now stands.
			var targetRotation = Quaternion.LookRotation(target.position - transform.position);
			
			transform.rotation = Quaternion.Lerp(finalRotation, targetRotation, inertia);
		}
		else
		{
			var finalPosition = transform.position;
			// Height along target.up makes the camera pitch and roll with the target.
			var targetPosition = target.position + 
				offset.x * target.right + 
					offset.z * target.forward +
					target.up*offset.y;
			
			transform.position = Vector3.Lerp(finalPosition, targetPosition, inertia);

			var finalRotation = transform.rotation;
			var targetRotation = Quaternion.LookRotation(target.position - transform.position);
			
			transform.rotation = Quaternion.Lerp(finalRotation, targetRotation, inertia);
		}
	}
}
