/*
 * Drives the daily challenge camera from the scene's state. Update calls UpdateCam every frame:
 * state 1 eases the camera onto an orbit around the point updateTarget returns, and state 2 eases
 * it toward a point beside the target that sways slowly. RestartCameraValues sets the target and
 * picks distance, vertical limits and right offset for the current state.
 */
using UnityEngine;

public class CameraDaily : SlotViewCamera {

	public Transform look;

	public Vector3 actualPosToLook;

	private float maxDespX = 10000f;
	private float minDespX;
	public float rightOffset = 0f;
	Vector3 test;
	
	// Use this for initialization
	void Start () {
					
	}
	
	public DailyChallengeScene dailyScene;

	public void UpdateCam(bool hard = false){

		int s = dailyScene.GetState();

		if(s == 1){

			// Small cosine terms give updateAngles a slow drift, at most 0.02 on one axis and
			// 0.035 on the other.
			float minX = Mathf.Cos(Time.time*0.7f) * 0.02f;
			float minY = Mathf.Cos(Time.time*0.5f) * 0.035f;
			
			updateAngles(minX, minY);
			
			Vector3 pos = updateTarget();
			
			Quaternion r = Quaternion.Euler(verticalAngle, horizontalAngle, 0);
			
			Vector3 pos1 = new Vector3(0, 0 , distance);
			
			pos1 = look.forward * -distance;

			pos1 = r * pos1;
			
			
			Quaternion rTarget = Quaternion.LookRotation(pos - transform.position, Vector3.up);
			
			// The blend factor is Time.deltaTime times 3, so at 60 fps each frame turns about 5%
			// of the way toward facing pos.
			transform.rotation  = Quaternion.Slerp(transform.rotation, rTarget, Time.deltaTime * 3 );
			
			
			Vector3 newPos = pos + pos1;
			
			newPos += transform.right * rightOffset;
			
			transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 2);
		}else if(s == 2){

			Vector3 pos = target + targetRight*rightOffset;
			
			// The sway scales with rightOffset: with 150 from RestartCameraValues, it is up to
			// ±150 sideways and ±300 vertically.
			float minX = Mathf.Cos(Time.time*0.5f); minX *= rightOffset;
			float minY = Mathf.Cos(Time.time*0.15f); minY *= rightOffset*2;
			
			Vector3 newPos = pos;

			newPos += transform.right * rightOffset;
			newPos += transform.right * minX;
			newPos += transform.up * minY;
			
			Quaternion r = Quaternion.Euler(verticalAngle, horizontalAngle, 0);
			
			Vector3 pos1 = targetForward * -distance;
			
			pos1 = r * pos1;
			
			newPos += pos1;
			
			
			// Hard mode snaps the position first, so the look rotation is taken from the new
			// position.
			if(hard){
				transform.position = newPos;
				
				Quaternion rTarget = Quaternion.LookRotation(pos - transform.position, Vector3.up);
				
				transform.rotation = rTarget;

			}else{
				
				transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 1);
				
				Quaternion rTarget = Quaternion.LookRotation(pos - transform.position, Vector3.up);				
				transform.rotation  = Quaternion.Slerp(transform.rotation, rTarget, Time.deltaTime * 1);
			}

		}
	}

	public void UpdateCam2(){
	}

	public override void Update () {
		UpdateCam(false);
	}

	public void RestartCameraValues(Transform t, float X){
		
		int s = dailyScene.GetState();

		SetTarget(t);
		
		// State 3 gets the same values as state 2, but UpdateCam moves nothing in state 3.
		if(s == 2 || s == 3){
			distance = 1000f;
			max_vertical = 30f;
			min_vertical = 20f;
			rightOffset = 150f;

		}else{
			distance = 2000f;
			rightOffset = 0f;
			min_vertical = -10f;
			max_vertical = 50f;
		}
	}
}
