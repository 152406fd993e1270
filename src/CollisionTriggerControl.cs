/*
 * Tracks one racer's progress through the numbered track triggers and reacts to its physical
 * contacts. OnTriggerEnter accepts or rejects each trigger against the last passed index and the
 * next auto-trigger, then updates the Racer, the rule manager, the ghost recorder and audio.
 * Update and FixedUpdate keep the distance to the next checkpoint current and invalidate the lap
 * after 60 s without progress. Collision callbacks drive the spark, scrape and shockwave effects
 * created in Awake and slow the car on track or barrier contact, using the racer assigned by
 * SetRacer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CollisionTriggerControl : MonoBehaviour {

	public GameObject sparks;

	public GameObject FxRoceDinamico;
	ParticleSystem FxRoceDinamico1;
	ParticleSystem FxRoceDinamico2;

	public GameObject ondaChoque;
	public GameObject ondaChoqueNave;
	public GameObject ondaChoqueValla;
	public Material noZTestOndaChoqueVallaMaterial;

	TriggersManager tggm;
	
	int numTotalTriggers;

	public int numActualTrigger;

	public string nextCheckpoint = "TriggerTrack_2";
	public string actualCheckpoint = "TriggerTrack_1";
	public int numLastTrigger = -1;

	/// <summary>
	/// Holds the name of the last trigger entered. Together with enter, it ignores repeated entries
	/// into the same collider until OnTriggerExit clears both.
	/// </summary>
	string nameEnter = string.Empty;

	public int numNextAutoTrigger;
	public int indexNextAutoTrigger;

	/// <summary>
	/// True until the first auto-trigger is passed, so that first pass does not count as a lap.
	/// </summary>
	bool BeginRace = true;

	public Racer racer;
	public int racerID;
	bool ia;

	CarSimpleController csc;

	bool skipCheckpoint = false;

	bool enter = false;
	float timeEnter;

	float shakeVibration = 0.115f;

	/// <summary>
	/// Seconds since the last accepted checkpoint, counted only while the game has started. Above
	/// 60 the lap is invalidated.
	/// </summary>
	float timeToNextCheck;

	/// <summary>
	/// Local velocity from the last physics step, read by the collision handlers as the velocity
	/// before contact.
	/// </summary>
	Vector3 lastLocalVel;

	public float distanceExtraSparks = 0.5f;

	/// <summary>
	/// bChoque is set by a hard landing and cleared by getChoque. bRoze is true while a side scrape
	/// effect is running.
	/// </summary>
	public bool bChoque=false;
	public bool bRoze=false;

	public RigidAnimationCapture rigidAnimationGhost;
	Vector3 positionRoce;

	EngineSound eS;
	public float choqueVallaFactor = 1f;
	public int lastAutoTriggerCircuit;
	// Use this for initialization
	void Awake () {

		string n = SceneManager.GetActiveScene().name;
		// In the listed menu scenes no setup runs, which leaves the trigger manager, the
		// controller and the effect instances unassigned.
		if (n.Equals("OnlineLeague", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("Menu Naves", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("Slots", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("SlotView", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("EnvironmentSelection", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("EnvironmentAssetSelection", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("Menu", System.StringComparison.InvariantCultureIgnoreCase) ||
			n.Equals("CleanerScene", System.StringComparison.InvariantCultureIgnoreCase))
		{

		}
		else 
		{

			tggm = TriggersManager.Instance;
			numNextAutoTrigger = tggm.getNumOfAutoTrigger(indexNextAutoTrigger);

			CarSimpleController c = GetComponent<CarSimpleController>();
			csc = c;

			ia = csc.ia;

			timeToNextCheck = 0;

			// Each effect field starts as a prefab and is replaced by its scene instance, so later
			// code moves and restarts the copies.
			sparks = Instantiate(sparks) as GameObject;

			eS = transform.FindChild("EngineSound006").GetComponent<EngineSound>();

			FxRoceDinamico1 = (Instantiate(FxRoceDinamico) as GameObject).GetComponent<ParticleSystem>();
			FxRoceDinamico1.GetComponent<PlayRoce>().eS = eS;
			FxRoceDinamico1.Stop();
			FxRoceDinamico2 = (Instantiate(FxRoceDinamico) as GameObject).GetComponent<ParticleSystem>();
			FxRoceDinamico2.GetComponent<PlayRoce>().eS = eS;
			FxRoceDinamico2.Stop();
			GetComponent<RespawnFX>().elements.Add(FxRoceDinamico1.gameObject);
			GetComponent<RespawnFX>().elements.Add(FxRoceDinamico2.gameObject);

			ondaChoque = Instantiate(ondaChoque) as GameObject;
			ondaChoqueNave = Instantiate(ondaChoqueNave) as GameObject;
			ondaChoqueValla = Instantiate(ondaChoqueValla) as GameObject;

			// Index of the circuit's last auto-trigger, used once the next auto-trigger has
			// wrapped to index 0.
			lastAutoTriggerCircuit = tggm.getNumLastAutoTrigger();
		}
	}

	/// <summary>
	/// Far from the trigger, the straight-line distance is reported. Within 20 units it switches to
	/// the distance along the trigger's local z axis; for example, 5 units sideways and 3 ahead is
	/// 5.83 straight, so 3 is reported. Nothing is reported if the trigger is not found.
	/// </summary>
	public void UpdateDistanceToCheckpoint()
	{
		GameObject g = TriggersManager.Instance.getTriggerGameObject("track", nextCheckpoint);

		if (g)
		{
			float dist = Vector3.Distance(transform.position, g.transform.position);

			if (dist < 20)
			{
				dist = Mathf.Abs(g.transform.InverseTransformPoint(transform.position).z);
			}

			racer.setDistanceNextCheck(dist);
		}
	}

	// Update is called once per frame
	void Update () {
		ia = csc.ia;
		UpdateDistanceToCheckpoint();
		if(GameRulesManager.Instance.rules.isGameStart())
			addTimetoNextCheck(Time.deltaTime);

		
	}

	void FixedUpdate()
	{
		lastLocalVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);

		// This check repeats every physics step while the timer stays above 60, until an accepted
		// checkpoint resets it.
		if (timeToNextCheck > 60)
		{
			GameRulesManager.Instance.rules.InvalidateLap(racer);
		}
	}

	public void SetRacer(int id, Racer rc) 
	{
		racerID = id;
		racer = rc;

		// Only racer 0 gets noZTestOndaChoqueVallaMaterial on its barrier shockwave renderer.
		if (id == 0)
		{
			ondaChoqueValla.GetComponent<ParticleSystemRenderer>().GetComponent<Renderer>().material = noZTestOndaChoqueVallaMaterial;
		}
		
	}

	void OnTriggerEnter(Collider col){
		// Ghost replays, whose root names start with Ghost, never count triggers. A repeated entry
		// into the same collider is ignored until OnTriggerExit resets enter.
		if (transform.root.name.Substring(0,5) != "Ghost") {
			if(!enter || (enter && nameEnter != col.name))
			{
				if (racer != null) {
					CarSimpleController c = GetComponent<CarSimpleController> ();
					// The auto-respawn timer restarts on any trigger unless the car is airborne
					// while scraping.
					if (!c.isGrounded () && bRoze) {
					} else {
						c.timeAutoRespawn = 0f;
					}
					enter = true;
					nameEnter = col.name;
					timeEnter=0.05f;

					TriggersManager tggm = TriggersManager.Instance;
					TracksManager tm = TracksManager.Instance;

					if (col.tag == "TriggerTrack")
					{
						// The manager's number minus one is the index compared with numLastTrigger
						// and numNextAutoTrigger below.
						numActualTrigger = tggm.getNumOfTrack (col.name) - 1;

						if (numLastTrigger != numActualTrigger )
						{
							// A trigger is accepted in four cases: it is the expected next
							// checkpoint, it is the next auto-trigger, it lies between the last
							// passed index and the next auto-trigger, or, after the next
							// auto-trigger has wrapped to 0, it lies between the last passed index
							// and the circuit's last auto-trigger. For example, with last 4 and
							// next auto 10, trigger 7 is accepted, while 12 is rejected and
							// flagged as skipped for a human.
							if (col.name == nextCheckpoint || numActualTrigger == numNextAutoTrigger || (numActualTrigger < numNextAutoTrigger && numActualTrigger > numLastTrigger) 
								|| ( indexNextAutoTrigger == 0 && (numActualTrigger < lastAutoTriggerCircuit && numActualTrigger > numLastTrigger)))
							{
								// El siguiente checkpoint es el actual y el numero de trigger no es absurdo, lo actualizamos
								actualCheckpoint = col.name;

								// This local IAController hides the bool field ia inside this
								// block, while the else branch below still reads the field.
								IAController ia = GetComponent<IAController>();

								if (ia)
								{
									Vector3 p = col.transform.position;
									int npointclosecar = tm.getNearSplinePoint(p, ia.pathSelected);

									ia.setSplinePointRespawn(npointclosecar);
								}

								// Actualizamos el siguiente checkpoint
								nextCheckpoint = tggm.getNextCheckpoint (actualCheckpoint);							

								// Reseteamos nuestro timer para el siguiente checkpoint
								resetTimeToNextCheck ();

								GameObject go = tggm.getTriggerGameObject ("track", nextCheckpoint);

								float dist = Vector3.Distance (transform.position, go.transform.position);

								// Calculamos la distancia hasta el siguiente checkpoint
								racer.setDistanceNextCheck (dist);

								// Actualizamos el numero de triggers por los que paso nuestro racer
								racer.setNumTriggers (numActualTrigger);

								// Cuando llegamos al siguiente checkpoint, se reinicia la booleana de pasar por el trigger de manera incorrecta
								skipCheckpoint = false;

								if (numActualTrigger == numNextAutoTrigger)
								{

									// Split time for this auto-trigger, stored at its position in
									// the auto-trigger list.
									racer.checkPointT[indexNextAutoTrigger] = racer.getTime();
									if ((rigidAnimationGhost != null))
									{
										rigidAnimationGhost.AddCheckPointTime();
									}
										
									// Si el numero de actual trigger es igual al ultimo (el del checkpoint /meta) es que se ha pasado un checkpoint
									int num = tggm.getNumTracks() - 1;

									if (!BeginRace) {
										// Estamos a 0 y es un circuito cerrado o estamos al final y es circuito abierto, se ha dado una vuelta
										if ((numActualTrigger == 0 && tm.isClosed ()) || (!tm.isClosed () && numActualTrigger == num)) {
											GameRulesManager.Instance.rules.MetaPass(racer);
										}
									} else {
										BeginRace = false;
									}

									TriggersManager.Instance.ActivateAutoTriggerMeshFX (indexNextAutoTrigger);

									racer.indexLastCheckpoint = indexNextAutoTrigger;

									// Aumentamos en 1 el siguiente trigger de checkpoints
									if (tm.isClosed ()) {
										// Both circuit types wrap the index after the last
										// auto-trigger, so with 3 auto-triggers it goes 0, 1, 2,
										// 0. A circuit that is neither closed nor open keeps the
										// same index.
										indexNextAutoTrigger = (indexNextAutoTrigger < tggm.amountAutoTriggers() - 1) ? indexNextAutoTrigger + 1 : 0;
									} else if (tm.isOpen ()) {
										indexNextAutoTrigger = (indexNextAutoTrigger < tggm.amountAutoTriggers() - 1) ? indexNextAutoTrigger + 1 : 0;
									}

									numNextAutoTrigger = tggm.getNumOfAutoTrigger (indexNextAutoTrigger);

									// Crossing trigger 0 on lap 0 of a closed circuit reports a
									// checkpoint with true. Otherwise the flag passed to
									// CheckpointPass is true only at the last track trigger.
									if (numActualTrigger == 0 && tm.isClosed () && racer.getLap () == 0) {

										if (!GameRulesManager.Instance.rules.isGameEnded ()) {
											GameRulesManager.Instance.rules.CheckpointPass (racer, true);
										}

										if (!racer.isIA ()) {

										// The last-lap sound plays when the lap count equals
										// numLaps, or numLaps + 1 when
										// CircuitSlotManager.Instance.b is set. Only human racers
										// hear either sound.
										if (CircuitSlotManager.Instance.b)
										{
											if (racer.getLap() ==GameRulesManager.Instance.rules.GRData.numLaps + 1)
											{
												AudioManager.Instance.playFX(AudioManager.EventsType.LastLap);
											}
											else
											{
												AudioManager.Instance.playFX(AudioManager.EventsType.CheckPoint);
											}
										}
										else
										{
											if (racer.getLap() == GameRulesManager.Instance.rules.GRData.numLaps)
											{
												AudioManager.Instance.playFX(AudioManager.EventsType.LastLap);
											}
											else
											{
												AudioManager.Instance.playFX(AudioManager.EventsType.CheckPoint);
											}
										}
											
									} 
									} else {

										if (!GameRulesManager.Instance.rules.isGameEnded ()) {
											if (numActualTrigger == num) {
												GameRulesManager.Instance.rules.CheckpointPass (racer, true);
											} else {
												GameRulesManager.Instance.rules.CheckpointPass (racer, false);
											}
										}

										if (!racer.isIA ()) {

											if (numActualTrigger == 0)
											{
												if (CircuitSlotManager.Instance.b)
												{
													if (racer.getLap() == GameRulesManager.Instance.rules.GRData.numLaps + 1)
													{
														AudioManager.Instance.playFX(AudioManager.EventsType.LastLap);
													}
													else
													{
														AudioManager.Instance.playFX(AudioManager.EventsType.CheckPoint);
													}
												}
												else
												{
													if (racer.getLap() == GameRulesManager.Instance.rules.GRData.numLaps)
													{
														AudioManager.Instance.playFX(AudioManager.EventsType.LastLap);
													}
													else
													{
														AudioManager.Instance.playFX(AudioManager.EventsType.CheckPoint);
													}
												}
											}
											else
											{
												AudioManager.Instance.playFX(AudioManager.EventsType.CheckPoint);
											}
										}
									}
								}
								// Set for every accepted trigger, not only auto-triggers, so the
								// between-range test above moves forward with the car.
								numLastTrigger = numActualTrigger;

							}else{
								// Moving to a lower index counts as wrong-way driving, except at
								// trigger 0, which a lap wrap reaches from the top index. AI
								// racers are never reported.
								if(numActualTrigger < numLastTrigger && numActualTrigger!=0 && ia == false)
									GameRulesManager.Instance.rules.WrongDirection(racer);
								
								// Jumping past the next auto-trigger marks a skipped checkpoint,
								// and any other rejected trigger clears the mark.
								if(numActualTrigger > numNextAutoTrigger && ia == false)
								{
									skipCheckpoint = true;
									
									GameRulesManager.Instance.rules.SkippedCheckpoint(racer);
								}
								else
									skipCheckpoint = false;
							}
						}
						
					}
				}
			}
		}
		
	}

	void OnTriggerStay(Collider col){
		// Runs every physics step inside a turbo zone, and the human player's camera shakes only
		// while accelerating.
		if ( col.tag == "TriggerTurbo") {

			csc.bInTurbo = true;
			CameraController cc = GetComponent<CameraController> ();
			racer.SetOnTurbo (true);

			if (ia == false) {
				if (csc.isAcelerated ()) {
					cc.getCamera ().startShakeCameraConst (shakeVibration);
				} else {
					cc.getCamera ().endShakeCameraConst (0f);
				}
			}

		}
	}

	void OnTriggerExit(Collider col){
		// Any exit clears the duplicate-entry guard, not only an exit from the last trigger
		// entered.
		enter = false;
		nameEnter=string.Empty;
		if ( col.tag == "TriggerTurbo") {
			csc.bInTurbo = false;
			racer.SetOnTurbo (false);

			if (ia == false) {
				CameraController cc = GetComponent<CameraController> ();
				cc.getCamera ().endShakeCameraConst (0.05f);
			}

		}
	}


	void OnCollisionEnter(Collision collision) {
		// Only the first contact point places the effects.
		positionRoce = collision.contacts[0].point;
		if (collision.transform.tag == "Vallas") 
		{
			ondaChoqueValla.transform.position = positionRoce;
			csc.setbSlowCar(true);
			// lastLocalVel comes from the physics step before the impact, so the punishment sees
			// the approach speed.
			csc.setMultiplyPunishment2(collision.contacts[0].normal, collision.contacts[0].point, collision.transform, lastLocalVel);

				if (!racer.isIA())
				{
					// Barrier hits clear noHitValla only for human racers, while racer hits below
					// clear noHitRacer for any racer.
					racer.noHitValla = false;
				}

				// No new barrier shockwave fires while a scrape is running. Turning the object off
				// and on again restarts its effect.
				if (!bRoze)
				{
					ondaChoqueValla.SetActive(false);
					ondaChoqueValla.SetActive(true);
					Vector3 v = this.transform.GetComponent<Rigidbody>().velocity;
					float m = v.magnitude;

					if (m > 10f)
					{
						eS.playSpark();
					}

					// Speed is capped at 180 and halved for the wave size, so 100 gives 50 and 250
					// gives 90, before scaling by choqueVallaFactor.
					m = Mathf.Clamp(m, 0f, 180f) * 50f / 100f;
					ondaChoqueValla.GetComponent<ParticleSystem>().startSize = m * choqueVallaFactor;
				}

		} else if (collision.transform.tag == "Tracks" || collision.transform.tag == "Ice") {

			positionRoce = collision.contacts[0].point;
			// Only a downward local speed above 1.5 counts as a hard landing and raises bChoque
			// for getChoque.
			if (lastLocalVel.y < -1.5f) {
				ondaChoque.GetComponent<OndaExpansiva> ().StartOnda (collision.contacts [0].normal, positionRoce, collision.transform);
				bChoque = true;
			}

			if (!ia) {
				if (GetComponent<CameraController> ().getCamera () && GameRulesManager.Instance.rules.isGameStart()) {
					CameraController cc = GetComponent<CameraController>();
					cc.getCamera ().startShakeCameraDec (0.2f, 1.5f);
				}
			}

		} else if(collision.transform.tag == "Racer"){
			ondaChoqueNave.transform.position = positionRoce;

				racer.noHitRacer = false;

			ondaChoqueNave.SetActive (false);
			ondaChoqueNave.SetActive (true);

			Vector3 v = this.transform.GetComponent<Rigidbody>().velocity;
			float m = v.magnitude;

			if (m > 10f)
			{
				eS.playSpark();
			}

		}
	}

	void OnCollisionStay(Collision collision) {
		positionRoce = collision.contacts[0].point;
		if (collision.transform.tag == "Racer")
		{
			ondaChoqueNave.transform.position = positionRoce;
		} 
		else if (collision.transform.tag == "Vallas")
		{
			ondaChoqueValla.transform.position = positionRoce;
		}
		if(collision.contacts.Length > 0 && csc.bCarSimpleControllerActivated )
		{
			Vector3 _contac =  collision.contacts[0].point;
			_contac = transform.InverseTransformPoint(_contac);

			Vector3 pos;

			// The spark point is shifted by distanceExtraSparks toward the side opposite the
			// contact in the car's local x.
			if (_contac.x > 0)
			{
				pos = -transform.right * distanceExtraSparks;
			}
			else
			{
				pos = transform.right * distanceExtraSparks;
			}
			sparks.transform.position = collision.contacts[0].point + pos;
			sparks.GetComponent<ParticleSystem>().Play();


			Vector3 v = this.transform.GetComponent<Rigidbody>().velocity;
			Vector3 d = Vector3.Normalize(v);

			float m = v.magnitude;

			// Above speed 30, the scrape effects run only for contacts far to the side (|x| > 1.7)
			// or off-centre vertically (|y| > 0.5). At 30 or below, looping stops so that running
			// particles die out.
			if (m > 30)
			{
				m = Mathf.Clamp(m, 0f, 180f)*50f/100f;
				Quaternion q = Quaternion.LookRotation(-d, Vector3.up);

				if (Mathf.Abs(_contac.x) > 1.7f || Mathf.Abs(_contac.y) > 0.5f)
				{
					float ang = GetComponent<CarSimpleController>().ang_val;

					// The steering value is scaled into -1..1, so 4.6 becomes 1. This lowers the
					// effect by up to 2 up-units when its sign matches the contact side.
					ang = Mathf.Clamp(ang/2.3f, -1f, 1f);

					Vector3 _pos;
					if (_contac.x > 0)
					{
						_pos = -transform.right * 0.55f;

						if (ang > 0)
						{
							_pos -= ang * transform.up * 2;
						}
					}
					else
					{
						_pos = transform.right * 0.55f;
						if (ang < 0)
						{
							_pos += ang * transform.up*2 - transform.up*0.2f;
						}
					}
					if (Mathf.Abs(_contac.x) > 1.7f)
					{
						_pos -= transform.up*0.2f;
					}
					else
					{
						_pos += transform.up*0.7f;
					}

					FxRoceDinamico1.transform.position = collision.contacts[0].point + _pos;
					FxRoceDinamico1.loop = true;
					FxRoceDinamico1.transform.rotation = q;
					if (!FxRoceDinamico1.isPlaying)
					{
						FxRoceDinamico1.Play();
					}
					FxRoceDinamico1.startSpeed = m;

					// Against another racer, only one scrape effect plays, at rate 30. Other
					// surfaces also use the second contact and a rate of 100.
					bool oka = collision.gameObject.tag == "Racer";
					if (!oka && collision.contacts.Length > 1)
					{

						FxRoceDinamico2.transform.position = collision.contacts[1].point + _pos;
						FxRoceDinamico2.loop = true;
						if (!FxRoceDinamico2.isPlaying)
						{
							FxRoceDinamico2.Play();
						}
						FxRoceDinamico2.startSpeed = m;
						FxRoceDinamico2.transform.rotation = q;
					}

					if (oka)
					{
						FxRoceDinamico2.emissionRate = FxRoceDinamico1.emissionRate = 30;
					}
					else
					{
						FxRoceDinamico2.emissionRate = FxRoceDinamico1.emissionRate = 100;
					}
					bRoze = true;
				}
			}
			else
			{
				FxRoceDinamico1.loop = false;
				FxRoceDinamico2.loop = false;
				bRoze = false;
			}
		}
		else
		{
			// With no contacts, or with the controller deactivated, the sparks stop and the scrape
			// effects stop looping.
			bRoze = false;
			FxRoceDinamico1.loop = false;
			FxRoceDinamico2.loop = false;
			sparks.GetComponent<ParticleSystem>().Stop();
		}


		// Slowing is reapplied every step while touching track or barriers, and OnCollisionExit
		// lifts it.
		if (collision.transform.tag == "Tracks" || collision.transform.tag == "Vallas") 
		{
			GetComponent<CarSimpleController>().setbSlowCar(true);
		}
	}

	void OnCollisionExit(Collision collision) {

        sparks.GetComponent<ParticleSystem>().Stop();
        bRoze = false;
        FxRoceDinamico1.loop = false;
        FxRoceDinamico2.loop = false;

        if (collision.transform.tag == "Tracks" || collision.transform.tag == "Vallas")
        {
            csc.setbSlowCar(false);
        }
	}
	
	/// <summary>
	/// Returns the trigger transform of the last accepted checkpoint together with its
	/// triggerRespawnSpline flag.
	/// </summary>
	public Pair<Transform,bool> GetActualCheckpoint()
	{
		Trigger tggt = TriggersManager.Instance.getTriggerCheckpoint("track", actualCheckpoint);
		Pair<Transform, bool> _t = new Pair<Transform, bool>(tggt.trigger.transform, tggt.triggerRespawnSpline);

		return _t;
	}

	public int GetNumLastCheckpoint()
	{
		return numLastTrigger;
	}

	// Getters & Setters ---------------------------------

	public void addTimetoNextCheck(float time)
	{
		timeToNextCheck += time;
	}

	public void resetTimeToNextCheck()
	{
		timeToNextCheck = 0;
	}

	public float getTimeToNextCheck()
	{
		return timeToNextCheck;
	}

	public bool getSkipCheckpoint()
	{
		return skipCheckpoint;
	}

	/// <summary>
	/// Reads and clears the hard-landing flag, so each landing is reported once.
	/// </summary>
	public bool getChoque()
	{
		if (bChoque)
		{
			bChoque = false;
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool getRoze()
	{
		return bRoze;
	}

	public bool areSparksPlaying()
	{
		if (sparks.GetComponent<ParticleSystem>().isPlaying)
		{
			return true;
		}

		return false;
	}
}
