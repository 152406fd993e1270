/*
 * Runs a charged "super start" for a car. Before the CarSimpleController is activated, held
 * acceleration input fills superSalidaEngine and released input drains it, clamped between 0 and
 * 1.5 × opportunity. The first step after activation latches finish. A charge above opportunity is
 * punished. A charge between 0.75× and 1× opportunity is rated a perfect start, which updates an
 * achievement and the racer's flag. After finish, the controller's acceleration ramps back to the
 * NaveStats value, and then the component destroys itself. The charge ratio also drives suspension
 * stiffness, engine sounds and particle colours.
 */
using UnityEngine;
using ShowroomUI;

public class Supersalida : MonoBehaviour
{
		/// <summary>
		/// Seconds of net held input; only changed and clamped while finish is false.
		/// </summary>
		public float superSalidaEngine;			//motor supersalida
		/// <summary>
		/// Divisor of every charge ratio used here. With 1.5, the perfect window is a charge of
		/// 1.125 to 1.5.
		/// </summary>
		public float superSalidaEngineOpportunity = 1.5f;	//se recomienda no variar el valor sin previo aviso
		/// <summary>
		/// Ramp value after finish. It starts at the charge ratio on a non-punished start, or at 0
		/// when punished, and grows by deltaTime per step.
		/// </summary>
		public float superSalidaAcceleration;		//aceleracion
		/// <summary>
		/// Full acceleration copied from NaveStats; restored on the controller when the ramp ends.
		/// </summary>
		public float aceleration;		
		public bool finish;
		private bool bStarted=false;
		private float iaTimer=0;
		private float iaTimerStart=0;
		private float autoAccelTimer=0;
		private float autoAccelTimerStart=0;
		private bool bPerfectAvaluation=false;
		public bool perfectGO = false;
		private bool bFeedbackPerfect = false;

		public GameObject[] particles;
		public ParticleSystem[] absorbidas;
		public ParticleSystem[] flotantes;
		public ParticleSystem[] onda;

		public Color absorbidasC;
		public Color flotantesC;
		public Color ondaC;
		public GameObject[] vortice;

		public GameObject[] punishmentParticleSystem;

		private Suspension[] suspensions;
		public ShakeSuperSalida shake;
		private GameObject vehicleShake;
		public GameObject Onda360;

		//audio supersalida
		private EngineSound eS;
		private bool activateAnimShakeStart = true;


		void Start () 
		{
				absorbidasC = absorbidas [0].startColor;
				aceleration = this.GetComponent<NaveStats> ().aceleration;
				// The integer overload excludes the upper bound, so AI cars wait 1 or 2 seconds
				// before using their input.
				iaTimerStart = Random.Range (1, 3);
				autoAccelTimerStart = 2;
				suspensions = new Suspension[5];
				// Requires children named Susp0 to Susp4, each with a Suspension.
				for (int i = 0; i<=4; i++) {
						suspensions [i] = transform.FindChild ("Susp"+i).transform.gameObject.GetComponent<Suspension> ();
				}
				Onda360 = GetComponent<CarSimpleController> ().Onda360;
				eS = transform.FindChild ("EngineSound006").GetComponent<EngineSound> ();

				vehicleShake = shake.gameObject;
		}

		void FixedUpdate ()
		{

				if (!this.GetComponent<CarSimpleController> ().bCarSimpleControllerActivated) {
						for (int i = 0; i<=4; i++) {
								// && binds tighter than ||, so a value is overwritten unless it is
								// at most 0.2 and already at or above the ratio. Suspension
								// multiplies its spring force by timeActivation, so a bigger
								// charge stiffens the springs. Example: ratio 0.5, timeActivation
								// 0.1 gives 0.5.
								if (suspensions [i].timeActivation < superSalidaEngine / superSalidaEngineOpportunity && suspensions [i].timeActivation < 0.2f || suspensions [i].timeActivation > 0.2f) {
										suspensions [i].timeActivation = superSalidaEngine / superSalidaEngineOpportunity;
								}
						}

						// The start shake fires once, on the first step with a positive charge.
						if (superSalidaEngine / superSalidaEngineOpportunity > 0 && activateAnimShakeStart) {
								shake.shakeStart ();
								activateAnimShakeStart = false;
						}

				}
				float input = 0;
				if (this.GetComponent<CarSimpleController> ().ia) {


						iaTimer += Time.deltaTime;
						if (iaTimer > iaTimerStart) {
								input = this.GetComponent<UpdateControlInput> ().inputV_A;
						}

						if (superSalidaAcceleration < superSalidaEngineOpportunity) {
								this.GetComponent<IAController> ().direction = false;
						} else {
								this.GetComponent<IAController> ().direction = true;
						}

				} else {
			
						// With the AutoAccel preference set, the player gets full input after 2
						// seconds instead of reading controls.
						if (PlayerPrefs.GetInt("AutoAccel")!=0) {
				
								autoAccelTimer += Time.deltaTime;
								if (autoAccelTimer > autoAccelTimerStart) {
										input = 1;
								}
						} else {

								input = this.GetComponent<UpdateControlInput> ().inputV_A;
						}
				}
		
				// Both input branches below set finish once the controller is active, so this
				// sound choice runs only on the first activated step. With opportunity 1.5: above
				// 1.5 plays the punished sound, 1.125 to 1.5 plays the good one and shows Onda360,
				// and anything else, including exactly 1.5, stops it.
				if (!finish && this.GetComponent<CarSimpleController> ().bCarSimpleControllerActivated) {
						if (superSalidaEngine > superSalidaEngineOpportunity) {
								eS.playSupersalida (false);

						} else if (superSalidaEngine > superSalidaEngineOpportunity * 0.75f && superSalidaEngine < superSalidaEngineOpportunity) {
								eS.playSupersalida (true);
							    Onda360.SetActive (true);

						} else {
								StartCoroutine (eS.stopSupersalida ());
						}

				}
		
				if (input > 0) {

						if (!bStarted) {
								eS.playStartSupersalida ();
								bStarted = true;		
						}
						if (!finish) {
								// One fixed step of charge is added before the activation check,
								// so the held final step counts toward the rating.
								superSalidaEngine += Time.fixedDeltaTime;
								if (this.GetComponent<CarSimpleController> ().bCarSimpleControllerActivated) {
										finish = true;
										if (superSalidaEngine > superSalidaEngineOpportunity) {
												this.GetComponent<CarSimpleController> ().punishSuperSalida = true;
												superSalidaAcceleration = 0;
												bFeedbackPerfect = false;
												shake.activeShake = true;
												shake.bPunish = true;
										} else {
												this.GetComponent<CarSimpleController> ().punishSuperSalida = false;
												bFeedbackPerfect=true;
												// Example: a charge of 1.2 with opportunity 1.5
												// starts the ramp at 0.8.
												superSalidaAcceleration = superSalidaEngine / superSalidaEngineOpportunity;
										}
								}
						}
			
						// Inactive particle objects are switched on when input appears, and the
						// absorbidas colour is reset to its Start value.
						foreach (GameObject part in particles) {
								if (!part.activeSelf) {
										part.SetActive (true);
										foreach (ParticleSystem i in absorbidas) {
												i.startColor = absorbidasC;
										}
								}
						}

						foreach (ParticleSystem ps in absorbidas) {
								ps.startColor = Color.Lerp (ps.startColor, absorbidasC, Time.deltaTime * 5);
						}
				}else{
						// Releasing input after activation also latches finish, with no punishment
						// check.
						if (this.GetComponent<CarSimpleController> ().bCarSimpleControllerActivated) {
								finish = true;
						}
						if(!finish){
								superSalidaEngine -= Time.fixedDeltaTime;
						}
						foreach (ParticleSystem ps in absorbidas) {
								ps.startColor = Color.Lerp (ps.startColor, Color.black, Time.deltaTime * 5);
						}
				}	
		
				if (!finish) {
						if (superSalidaEngine < 0) {
								superSalidaEngine = 0;
						}
						// Cap at 1.5 × opportunity, 2.25 with the default, so holding can never
						// push the charge arbitrarily far past the window.
						if (superSalidaEngine > superSalidaEngineOpportunity * 1.5f) {
								superSalidaEngine = superSalidaEngineOpportunity * 1.5f;
						}
				}
		
		
		
		
				if (finish) {

						foreach (ParticleSystem ps in onda) {
								ps.gameObject.SetActive (false);
						}			
						foreach (ParticleSystem ps in absorbidas) {
								ps.gameObject.SetActive (false);
						}
						foreach (ParticleSystem ps in flotantes) {
								ps.gameObject.SetActive (false);
						}
						foreach (GameObject vor in vortice) {
								vor.SetActive (false);
						}

						// The perfect rating is made once, with the same bounds as the sound
						// choice above.
						if (!bPerfectAvaluation) {
								bPerfectAvaluation = true;
								if (superSalidaEngine > superSalidaEngineOpportunity * 0.75f && superSalidaEngine < superSalidaEngineOpportunity) {
										SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._PERFECTSTART_10, 10);
										this.GetComponent<CollisionTriggerControl> ().racer.perfectGo = true;
										perfectGO = true;
										shake.bPunish = false;
								} else {
										this.GetComponent<CollisionTriggerControl> ().racer.perfectGo = false;

								}
								
						}
						// The controller's acceleration is set to about ratio × full, nudged
						// toward full by deltaTime. Example: ramp 0.75, opportunity 1.5, full 20
						// gives about 10. Destroy(this) removes only this component once the
						// controller has reached full.
						if (superSalidaAcceleration < superSalidaEngineOpportunity) {
								superSalidaAcceleration += Time.deltaTime;
								this.GetComponent<CarSimpleController> ().aceleration = Mathf.Lerp (superSalidaAcceleration / superSalidaEngineOpportunity * aceleration, aceleration, Time.deltaTime);
				
						} else if (this.GetComponent<CarSimpleController> ().aceleration >= aceleration) {
								this.GetComponent<CarSimpleController> ().aceleration = aceleration;
								this.GetComponent<CarSimpleController> ().punishSuperSalida = false;
								shake.stop ();
								Onda360.SetActive (false);
								Destroy (this);

						}
				} else if (input > 0) {
			  
						// Before finish, the loop sound gets the charge ratio and half of it.
						float relationMotor = superSalidaEngine / superSalidaEngineOpportunity;
						eS.playSupersalidaLoop (relationMotor, relationMotor * 0.5f);

				}
		}
}
