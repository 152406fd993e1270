/*
 * Rocks a vehicle's local rotation, and only in the "RacingGame" scene; in any other scene it
 * disables itself in Start. Each unpaused frame, Update adds two sine offsets to the rotation
 * quaternion's z and x. Their amplitudes ease toward a fifth of shakeF1 and shakeF2 while
 * activeShake is set, sit at the full values when bPunish is also set, and fade to zero otherwise.
 * shakeStart runs a coroutine that, for two seconds, overwrites x, y and z with decaying waves of
 * random size, speed and sign. stop clears both flags and eases the rotation one frame's step
 * toward identity.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShakeSuperSalida : MonoBehaviour {
	public Transform vehicle_obj; //object that will suffer the shake

	//START SEQUENCE
	private float sin1;
	private float sin2;
	private float amount1;
	private float amount2;
	public float sinShakeStart;
	public float sinShakeStart2;
	public float sinShakeStart3;
	public float sinSimulator;
	public float sinSimulator2;
	public float sinSimulator3;
	public float shakeF1 = 0.007f;
	public float shakeVel1 = 40;
	public float shakeF2 = 0.003f;
	public float shakeVel2 = 30;
	public float shakeStartAmount = 0.12f;
	public float shakeStartAmount2 = 0.23f;
	public float shakeStartAmount3 = 0.23f; //In Y
	public float shakeStartVel = 0.9f;
	public float shakeStartVel2 = 0.8f;
	public float shakeStartVel3 = 0.8f;
	public float powerMovement = 2;

	public Transform propulsores;
	public Transform[] propulsoresHangar;
	public Supersalida superSalida;
	public bool activeShake;

	public bool bPunish = false;

	// Use this for initialization
	void Start () {

		string actualSaceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;

		if (!actualSaceneName.Equals ("RacingGame", System.StringComparison.OrdinalIgnoreCase)) {
			// DESACTIVAR
			this.enabled = false;
		} else {
			bPunish = false;
			superSalida = this.transform.root.GetComponent<Supersalida>();
			amount1 = 0;
			amount2 = 0;
			vehicle_obj = this.transform;
			// Random starting phases keep several shaking vehicles out of step with each other.
			sin1 = Random.Range(0,360);
			sin2 = Random.Range(0,360);	
		}
	}

	// Update is called once per frame
	void Update () {
		if (this.enabled) {
			// Nothing moves while the game is paused with timeScale at zero.
			if (Time.timeScale != 0) {
				if (activeShake) {
					if (bPunish) {
						amount1 = shakeF1;
						amount2 = shakeF2;
					}
					else {
						// Lerp with t = deltaTime*10 eases toward 20% of the full amplitude. At 60
						// fps, t is about 0.167, so from zero amount1 first becomes about
						// 0.0014*0.167 ≈ 0.00023.
						amount1 = Mathf.Lerp (amount1, shakeF1 * 0.2f, Time.deltaTime * 10);
						amount2 = Mathf.Lerp (amount2, shakeF2 * 0.2f, Time.deltaTime * 10);
					}
				}
				else{

					amount1 = Mathf.Lerp (amount1, 0, Time.deltaTime * 5);
					amount2 = Mathf.Lerp (amount2, 0, Time.deltaTime * 5);	

				}

				sin1 += Time.deltaTime * shakeVel1;
				sin2 += Time.deltaTime * shakeVel2;
						
				float offsetX = Mathf.Sin (sin1) * amount1;
				float offsetZ = Mathf.Sin (sin2) * amount2;

				Quaternion temp_rot = vehicle_obj.localRotation;
				// The offsets are added straight onto the quaternion components, not onto Euler
				// angles.
				temp_rot.z += offsetX;
				temp_rot.x += offsetZ;
				vehicle_obj.localRotation = temp_rot;
			}
		}
	}

	public void stop() {
		// This is a single frame's Lerp toward identity. With activeShake cleared, Update then
		// fades the amplitudes to zero.
		vehicle_obj.localRotation = Quaternion.Lerp(vehicle_obj.localRotation, Quaternion.identity, Time.deltaTime*0.5f);
		activeShake = false;
		bPunish = false;
	}

	public void shakeStart() {
		StartCoroutine (shakeStartC());
	}

	IEnumerator shakeStartC() {
		powerMovement = 2;
		float angle1 = 0;
		float angle2 = 0;
		float angle3 = 0;

		sinShakeStart = 0;
		sinShakeStart2 = 0;
		sinShakeStart3 = 0;

		int piRand = Random.Range (0, 2);
		int piRand2 = Random.Range (0, 2);
		int piRand3 = Random.Range (0, 2);

		shakeStartAmount = Random.Range (0.01f, 0.02f);
		shakeStartAmount2 = Random.Range (0.01f, 0.02f);
		shakeStartAmount3 = Random.Range (0.005f, 0.01f);
		shakeStartVel = Random.Range (0.25f, 0.4f);
		shakeStartVel2 = Random.Range (0.25f, 0.4f);
		shakeStartVel3 = Random.Range (0.25f, 0.4f);

		int sinStart = 0;
		int sinStart2 = 0;
		int sinStart3 = 0;

		if(piRand == 0){
			sinStart = -1;	
		}else{
			sinStart = 1;
		}

		if(piRand2 == 0){
			sinStart2 = -1;	
		}else{
			sinStart2 = 1;
		}

		if(piRand3 == 0){
			sinStart3 = -1;	
		}else{
			sinStart3 = 1;
		}

		// powerMovement counts down from 2 seconds and scales every wave linearly to zero. Each
		// phase is clamped at 1, so a wave runs at most one full cycle and then holds at sin(2π) =
		// 0. A speed of 0.25, for example, reaches only half a cycle in those 2 seconds.
		while (powerMovement > 0) {
			powerMovement -= Time.deltaTime;


			if(sinShakeStart > 1){
				sinShakeStart = 1;
			}
		
			if(sinShakeStart2 > 1){
				sinShakeStart2 = 1;
			}

			if(sinShakeStart3 > 1){
				sinShakeStart3 = 1;
			}

			angle1 = Mathf.Sin (2 * Mathf.PI * sinShakeStart) ;
			angle2 = Mathf.Sin (2 * Mathf.PI * sinShakeStart2) ;
			angle3 = Mathf.Sin (2 * Mathf.PI * sinShakeStart3);

			angle1 = angle1 * shakeStartAmount;
			angle2 = angle2 * shakeStartAmount2;
			angle3 = angle3 * shakeStartAmount3;

			Quaternion temp_rot = vehicle_obj.localRotation;
			// These assignments replace the components outright rather than adding to them, with
			// sinStart giving each axis a random sign of ±1.
			temp_rot.z = angle1 * powerMovement * sinStart;
			temp_rot.x = angle2 * powerMovement * sinStart2;
			temp_rot.y = angle3 * powerMovement * sinStart3;

			vehicle_obj.localRotation = temp_rot;

			sinShakeStart += Time.deltaTime * shakeStartVel ;
			sinShakeStart2 += Time.deltaTime * shakeStartVel2;
			sinShakeStart3 += Time.deltaTime * shakeStartVel3;

			yield return null;
		}
		yield return null;
	}
}
