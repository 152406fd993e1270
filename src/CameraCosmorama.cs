/*
 * Positions a menu camera around a target inherited from EditorCamera, choosing its behaviour from
 * MenuCosmorama's current state. States -1 to 1 put the camera on an orbit point shifted sideways
 * by despX. States 2 and 3 add a slow cosine drift scaled by rightOffset. Update calls
 * UpdateCam(false) every frame to ease toward the computed pose, and RestartCameraValues loads
 * per-state presets that the next UpdateCam then follows.
 */
using UnityEngine;

public class CameraCosmorama : EditorCamera {

	public Transform look;
	public Vector3 actualPosToLook;

	public float rightOffset = 0f;

	Vector3 test;

	/// <summary>
	/// The sideways shift limit grows with the world count. For example, 5 worlds 10 units apart
	/// give maxDespX = 50, so despX is later clamped to 0..50.
	/// </summary>
	void Start(){
		int num = MenuCosmorama.Instance.worlds.Count;
		float dist = MenuCosmorama.Instance.distanceBetweenWorlds;
		maxDespX = num * dist;
	}

	float minDespX = 0;
	float maxDespX = 10000f;

	/// <summary>
	/// With hard set, the pose snaps. Otherwise the position moves deltaTime*2 of the remaining gap
	/// per frame (deltaTime*1 in the drift states), which is about 3% at 60 fps, and the rotation
	/// slerps toward looking at the target.
	/// </summary>
	public void UpdateCam(bool hard=false){

		int g = MenuCosmorama.Instance.GetState();
		if (g>=-1 && g<2){
			Vector3 _target = target;

			_target = _target + (targetRight * xOffset) + (targetUp * yOffset) + (targetRight * despX);
		
			Quaternion rot2 = Quaternion.Euler(verticalAngle,horizontalAngle, 0);
			Vector3 v = targetForward * -distance;
			v = rot2 * v;
		
			Vector3 _pos = _target + v;

			if(hard){
				transform.position = _pos;
				Quaternion rot1 = Quaternion.LookRotation(_target-transform.position, Vector3.up);
				transform.rotation = rot1;
			}else{
				transform.position = Vector3.Lerp(transform.position,_pos, Time.deltaTime*2f);
				Quaternion rot1 = Quaternion.LookRotation(_target-transform.position, Vector3.up);
				transform.rotation = Quaternion.Slerp(transform.rotation,rot1, Time.deltaTime*1f);
			}
		}else if (g == 2){

			Vector3 _target = target + (targetRight * rightOffset);
			
			// The horizontal sway spans ±rightOffset with a period of about 12.6 s, and the
			// vertical sway spans ±2·rightOffset over about 42 s. With rightOffset 0 the camera
			// stays on the plain orbit point.
			float move = Mathf.Cos(Time.time * 0.5f);
			move *= rightOffset;
			
			float moveUp = Mathf.Cos(Time.time * 0.15f);
			moveUp *= rightOffset * 2;

			Vector3 moveVect = _target;
			
			moveVect += transform.right * rightOffset;
			moveVect += transform.right * move;
			moveVect += transform.up * moveUp;

			Quaternion rot2 = Quaternion.Euler(verticalAngle,horizontalAngle, 0);
			Vector3 v = targetForward * -distance;
			v = rot2 * v;
		
			moveVect += v;

			if(hard){
				this.transform.position = moveVect;
				Quaternion rot1 = Quaternion.LookRotation(_target-transform.position, Vector3.up);
				this.transform.rotation = rot1;
			}else{
				this.transform.position = Vector3.Lerp(transform.position,moveVect, Time.deltaTime*1f);
				Quaternion rot1 = Quaternion.LookRotation(_target-transform.position, Vector3.up);
				this.transform.rotation = Quaternion.Slerp(transform.rotation,rot1, Time.deltaTime*1f);
			}
		}else if(g == 3){

			Vector3 _target = target + (targetRight * rightOffset);

			float move = Mathf.Cos(Time.time * 0.5f);
			move *= rightOffset;
			
			float moveUp = Mathf.Cos(Time.time * 0.15f);
			moveUp *= rightOffset * 2;

			Vector3 moveVect = _target;
			
			moveVect += transform.right * rightOffset;
			moveVect += transform.right * move;
			moveVect += transform.up * moveUp;


			Quaternion rot2 = Quaternion.Euler(verticalAngle,horizontalAngle, 0);
			Vector3 v = targetForward * -distance;
			v = rot2 * v;
		
			moveVect += v;

			if(hard){
				this.transform.position = moveVect;
				Quaternion rot1 = Quaternion.LookRotation(_target-transform.position, Vector3.up);
				this.transform.rotation = rot1;

			}else{
				this.transform.position = Vector3.Lerp(transform.position,moveVect, Time.deltaTime*1f);
				Quaternion rot1 = Quaternion.LookRotation(_target-transform.position, Vector3.up);
				this.transform.rotation = Quaternion.Slerp(transform.rotation,rot1, Time.deltaTime*1f);
			}
		}

		// Clamping runs after positioning, so a despX outside the range is used for one frame
		// before it is pulled back.
		despX = Mathf.Clamp(despX,minDespX,maxDespX);
	}

	public override void Update(){
		UpdateCam(false);
	}

	/// <summary>
	/// SetTarget runs for every state, and states above 3 get nothing else. States 2 and 3 keep the
	/// current despX and angles, while state 1 and states up to 0 take X as the new sideways shift.
	/// </summary>
	public void RestartCameraValues(Transform t, float X){
		int g = MenuCosmorama.Instance.GetState();
		SetTarget(t);
		if(g == 2 || g == 3){
			distance = 3f;
			max_vertical = 30f;
			min_vertical = 20f;
			
		}else if (g == 1){
			verticalAngle = 23f;
			despX = X;
			distance = 4.2f;
			max_distance_zoom = 4.5f;
			min_distance_zoom = 3f;
			max_vertical = 30f;
			min_vertical = 20f;
			
		}else if (g <= 0){
			horizontalAngle = 0f;
			verticalAngle = 2;
			distance = 3f;
			despY = despZ = 0f;
			despX = X;
			xOffset = 0.42f;
			yOffset = -0.168f;
			zOffset = 0f;
			min_vertical = -10f;
			
			
		}
	}
}
