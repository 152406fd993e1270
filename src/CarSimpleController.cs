/*
 * Drives a rigidbody vehicle from two input values, v_a and h_a, which other code sets through the
 * setters. Update reloads control settings, runs UpdateGravity to find the ground, its tag and a
 * gravity vector, and counts down rebufoTimer. FixedUpdate then reads that shared state to steer,
 * accelerate, decelerate, rotate in the air and show punishment effects. It builds a target
 * velocity and applies the difference as a velocity change. Roll gathered in the air in amount360
 * becomes a timed b360 speed bonus on landing. respawn and metaTeleport move the vehicle and clear
 * boost and penalty state, and metaTeleport hands control to a coroutine that restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarSimpleController : MonoBehaviour
{
    /// <summary>
    /// Up axes saved only while grounded; steering in the air or on ice turns around lastCameraUp,
    /// the main camera's up from the last grounded step.
    /// </summary>
    private Vector3 myUp;
    private Vector3 lastCameraUp;

    public ControlType controlType;
    public bool AutoAcel;
    public float maxSpeed;
    public float maxSpeedTurboFactor;
    /// <summary>
    /// Multiplier on maxSpeed while b360 is active; with maxSpeed 100 the default gives a cap of
    /// 150.
    /// </summary>
    public float ventaja360 = 1.5f;
    /// <summary>
    /// Seconds b360 lasts after landing with 330 to 700 degrees of stored roll; a landing at 700 or
    /// more gets twice this.
    /// </summary>
    public float time360 = 2f;
    public float aceleration;
    /// <summary>
    /// Tuning values in this group are copied from NaveStats by updateStats, so the private ones
    /// stay zero until Awake has run.
    /// </summary>
    private float acelerationTurboFactor;
    float acelerationBackwardsMultiply;
    private float deceleration;
    private float brakeMultiply;
    private float collisionPunishment;
    public float max_rotation_factor;
    public float min_rotation_factor;
    public float z_rotation_factor;
    /// <summary>
    /// Weight that smooths ang_val: 0 follows each new steering value at once, values near 1 keep
    /// the old visual roll longer.
    /// </summary>
    private float z_rotation_inertia;
    private float rotateAir;
    private float rotateAir2;
	private float turboLandForce;
	/// <summary>
	/// Minimum forward speed for UpdateRebufo to set bRebufo; Start overwrites any inspector value
	/// with 70% of maxSpeed.
	/// </summary>
	public float speedRebufo = 0f;
	/// <summary>
	/// Scale the player's pitch and roll step in the air; for ia the pitch uses a fixed 0.5 in
	/// place of TimerRotationAir1.
	/// </summary>
	public float TimerRotationAir1;
	public float TimerRotationAir2;
	
	/// <summary>
	/// When false, FixedUpdate skips all driving, adds only myGravity and zeroes both velocities;
	/// metaTeleport clears it and the teleport coroutines set it back.
	/// </summary>
	public bool bCarSimpleControllerActivated = true;
	 
	public float d_rebufo_racer = 50.0f;
	/// <summary>
	/// Collision penalty factor; each active FixedUpdate lowers it by 2 per second and floors it at
	/// 1, so a value of 5 returns to 1 after 2 seconds. It scales the deceleration force and turns
	/// on punishment effects while above 1.
	/// </summary>
	private float multiplyPunishment = 1.0f;
	/// <summary>
	/// Negative, so multiplying the upward ground normal by it pulls the vehicle toward the
	/// surface; with no hit, gravity is plain world-down with this size.
	/// </summary>
	public float gravity = -10f;

    /// <summary>
    /// Target of forceUltraGravityLerp while over a surface whose name contains "_ug".
    /// </summary>
    public float forceUltraGravity = 5f;
    /// <summary>
    /// Length of the downward ground ray; rayDistanceFlip is the length of the upward rays in
    /// isTurnedDown.
    /// </summary>
    public float rayDistance = 5f;
    public float rayDistanceFlip = 10f;
    public Vector3 centerMass = new Vector3(0f, 0f, 0f);
    public int PlayerSelected = 1;
    /// <summary>
    /// Speed cap for the current step: reset to maxSpeed at the start of each active FixedUpdate,
    /// then raised by turbo, ice, bRebufo or b360 while throttle is applied.
    /// </summary>
    float maxVel;
    private float timeOnAir = 0.0f;
    private bool grounded = true;
    private bool suspensionOnGround = true;
	Vector3 rotationAfterJump;
	public bool bInTurbo = false;
	public bool bSlowCar = false;
	public bool bRebufo = false;
	public bool b360 = false;
	public float timer360;
	
	private float accelerometerSensibility = 1.0f;	//[0.1f - 1.0f]
	public float accelerometerDeadZone = 0.17f;
	public float accelerometerValueToGetMax = 0.6f;

	/// <summary>
	/// Held at 10 while bRebufo is set, otherwise counted down by real frame time and clamped to 0.
	/// </summary>
	private float rebufoTimer = 0f;
    /// <summary>
    /// Acceleration added every FixedUpdate; rebuilt by UpdateGravity each frame.
    /// </summary>
    private Vector3 myGravity;
	public float forceUltraGravityLerp = 1f;
	/// <summary>
	/// Drive inputs written by setV_A and setH_A: a positive v_a accelerates, a negative one brakes
	/// or reverses, and h_a scales the steering angle.
	/// </summary>
	private float v_a =0f;
	private float h_a =0f;

	public float minPunishmentParticleSize = 1f;
	public float maxPunishmentParticleSize = 7f;

	/// <summary>
	/// Pitch and roll inputs for the air, set from outside through the setters and read only in the
	/// airborne branch.
	/// </summary>
	private float airRotation = 0f;
	private float airRotation2 = 0f;

	public float lastAirRotation = 0f;
	public float lastAirRotation2 = 0f;

	Transform vehicle_obj;
	public bool ia = false;
	/// <summary>
	/// Smoothed steering value that sets the visual roll of vehicle_obj.
	/// </summary>
	public float ang_val = 0f;
	public bool acelerateButton = false;
	public bool brakeButton = false;
	public bool leftButton = false;
	public bool rightButton = false;

	//auto recover position
	public bool turned = false;
	public float timeTurned = 0f;
	/// <summary>
	/// Seconds counted while suspension reports off the ground, or while airborne with bRoze set;
	/// reset to zero on any other step.
	/// </summary>
	public float timeAutoRespawn = 0.0f;

	/// <summary>
	/// Ice tuning: on Ice only 15% of the velocity correction is applied, recovering toward full at
	/// iceRecovery per second; iceAceleration adds a direct forward push and minRotFactorIce raises
	/// the visual turn by 28%.
	/// </summary>
	private float multiplyAngularDecrementIce = 0.15f;
	private float iceFactor = 1f;
	private float iceRecovery = 2f;
	private float iceAceleration = 30f;
	private float minRotFactorIce = 0.28f;
	/// <summary>
	/// Steering sign: becomes -1 only when moving backward faster than 2 units per second with
	/// negative v_a, and +1 when not moving backward that fast with positive v_a; otherwise it
	/// keeps its last value, so reversing mirrors the steering.
	/// </summary>
	private float backVel = 1f;

	private float punishmentVibration = 0f;	//amount of vibration

	/// <summary>
	/// Roll degrees gathered in the air; UpdateGravity reads and clears it whenever the ground ray
	/// hits anything.
	/// </summary>
	private float amount360 = 0;
	private EngineSound engineS;

	public GameObject[] punishmentParticleSystem;

	public  bool punishSuperSalida = false;
	public GameObject Onda360;
	
	public ShakeSuperSalida shake;
	GameObject positionsGUI;

	/// <summary>
	/// Durations of the camera effect phases: field-of-view widen, camera rotation, camera
	/// position, field-of-view restore; they are measured in unscaled time because the effect sets
	/// Time.timeScale to 0.
	/// </summary>
	private float timeCameraTeleportEffect = 0.50f;
	private float timeCameraTeleportEffect2 = 0.8f;
	private float timeCameraTeleportEffect3 = 1f;
	private float timeCameraTeleportEffect4 = 0.50f;

	private Quaternion startCameraRotation;
	private Quaternion finishCameraRotation;
	private Vector3 startCameraPosition;
	private Vector3 finishCameraPosition;
	private Vector3 finishCameraPositionOffset;

	public bool iceTag = false;
	public float lastFieldOfView = 0f;
	
	/// <summary>
	/// Speed and position stored by metaTeleport and restored by the teleport coroutines.
	/// </summary>
	private float lastVe;
	private Vector3 lastP;
	private float timerCameraTeleportEffect = 0.0f;
	private float timerCameraTeleportEffect2 = 0.0f;
	private float timerCameraTeleportEffect3 = 0.0f;
	private float timerCameraTeleportEffect4 = 0.0f;
	/// <summary>
	/// Set for the whole CameraTeleportEffect run; respawn does nothing while it is set.
	/// </summary>
	private bool bTeleporting = false;
	
	public float getPunishmentVibration()
	{
		return punishmentVibration;
	}
	/// <summary>
	/// Runs updateStats before Start so that speedRebufo in Start is based on maxSpeed from
	/// NaveStats.
	/// </summary>
	private void Awake(){
		updateStats();

	}
	private void Start()
	{
		updateVechicleObj();
		// Built-in gravity is off because FixedUpdate applies myGravity itself, which lets gravity
		// follow the track normal.
		GetComponent<Rigidbody>().useGravity = false;
		List<GameObject> skins;
		skins = GetComponent<SkinSelector>().skinsToChange;

		GetComponent<Rigidbody>().centerOfMass = centerMass;
		speedRebufo = maxSpeed * 0.7f;
		engineS = transform.FindChild("EngineSound006").GetComponent<EngineSound>();

		
		// Replaces the prefab reference with the new copy, so later SetActive calls toggle the
		// copy; it is parented to the child named after this object minus its last seven
		// characters.
		Onda360 = (GameObject)GameObject.Instantiate(Onda360);
		Onda360.transform.parent = this.transform.FindChild(this.name.Substring(0, this.name.Length - 7));
		Onda360.transform.position = this.transform.FindChild(this.name.Substring(0, this.name.Length - 7)).position;
		Onda360.transform.rotation = this.transform.FindChild(this.name.Substring(0, this.name.Length - 7)).rotation;
	
		shake = GetComponentInChildren<ShakeSuperSalida>();
		// Only ia vehicles get a PositionsGUI, placed at the vehicle's origin and updated with its
		// rank in Update.
		if(ia){
			positionsGUI = (GameObject)Instantiate(Resources.Load("GUI/PositionsGUI") as GameObject);
            positionsGUI.transform.parent = this.transform;
            positionsGUI.transform.localPosition = Vector3.zero;
            positionsGUI.transform.localRotation = Quaternion.identity;
        }
    }
	
    /// <summary>
    /// Copies every tuning value from the NaveStats component on the same object; public so stats
    /// can be reloaded later.
    /// </summary>
    public void updateStats()
    {
	   NaveStats naveStats =GetComponent<NaveStats>();
       maxSpeed = naveStats.maxSpeed;
       maxSpeedTurboFactor = naveStats.maxSpeedTurboFactor;
       aceleration = naveStats.aceleration;
       acelerationTurboFactor = naveStats.acelerationTurboFactor;
       acelerationBackwardsMultiply = naveStats.acelerationBackwardsMultiply;
       deceleration = naveStats.deceleration;
       brakeMultiply = naveStats.brakeMultiply;
       collisionPunishment = naveStats.collisionPunishment;
       max_rotation_factor = naveStats.max_rotation_factor;
       min_rotation_factor = naveStats.min_rotation_factor;
       z_rotation_factor = naveStats.z_rotation_factor;
       z_rotation_inertia = naveStats.z_rotation_inertia;
       rotateAir = naveStats.rotateAir;
       rotateAir2 = naveStats.rotateAir2;
       turboLandForce = naveStats.turboLandForce;
    }
	public void updateVechicleObj(){	 
		// The visual body child is found by this object's name with "(Clone)" removed; FixedUpdate
		// overwrites its local rotation every active step.
		vehicle_obj = transform.FindChild(transform.name.Replace("(Clone)", string.Empty));
		
    }
	public bool isAcelerated()
	{
		// True only for positive v_a; braking or reversing counts as not accelerated.
		return v_a > 0.0f;
	}
	public bool isGrounded()
	{
		return grounded;
	}

	public float getTimeTurned(){
		return timeTurned;
	}

	public void setTimeTurned(float time = 0){
		timeTurned = time;
	}

	/// <summary>
	/// Does nothing before the game starts or during a teleport. Otherwise it places the vehicle
	/// 3.33 units up and 2 units forward of the current checkpoint, or at the racer's start when no
	/// checkpoint is recorded, clears velocity and boost state, plays the respawn effect, and may
	/// shift sideways onto a spline.
	/// </summary>
	public void respawn()
	{ 
		CollisionTriggerControl  ctc = GetComponent<CollisionTriggerControl>();
		bool xLocal = false;
		if(!GameRulesManager.Instance.rules.isGameStart()){
			return;
		}
		if( bTeleporting) {
			return;
		}
		
		timeOnAir = 0.0f;
	    
		// -1 means no checkpoint has been passed yet, so the racer's starting transform is used.
		if(ctc.GetNumLastCheckpoint() != -1){
			ctc.resetTimeToNextCheck();

			//metemos en todos los casos (ia y player)
			Transform t = ctc.GetActualCheckpoint().First;
			transform.position = t.position  +  t.up * 3.33f  +  t.forward * 2.0f;
			xLocal = ctc.GetActualCheckpoint().Second;
			transform.rotation = t.rotation;
		}else{
			Transform t = GetComponent<CollisionTriggerControl>().racer.iniPos;
			transform.position = t.position;
			transform.rotation = t.rotation;
		}
		
		
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		restarPunishmentTurboAndOthers();
		
		
		GetComponent<RespawnFX>().Respawn();
		if(ia){
			IAController  iac = GetComponent<IAController>();
			Pair<int,Vector3> p = TracksManager.Instance.getNearSplinePointPos(transform.position, iac.pathSelected);
			iac.setSplinePointRespawn(p.First);
			if(xLocal){
				// Moves only along the vehicle's right axis by the spline point's local x, keeping
				// height and forward; a point 1.5 units to the right moves the vehicle 1.5 units
				// right.
				transform.position = transform.position + transform.InverseTransformPoint(p.Second).x*transform.right;
			}
			
			
		}else{
			AudioManager.Instance.playFX(AudioManager.EventsType.Respawn);
			// The player side projects onto a randomly chosen spline index.
			Pair<int, Vector3> p  = TracksManager.Instance.getNearSplinePointPos(transform.position, Random.Range(0,TracksManager.Instance.GetNumSplines()));
			if(xLocal){
				transform.position = transform.position + transform.InverseTransformPoint(p.Second).x*transform.right;
				
			}
		}
		
		
	}
	/// <summary>
	/// Clears turbo, slow, bRebufo, the rebufo timer, the punishment factor and stored roll, but
	/// leaves b360 and its timer running; also ends a constant camera shake when the main camera
	/// has a CameraPlayer.
	/// </summary>
	public void restarPunishmentTurboAndOthers(){
	  	bInTurbo = bSlowCar = bRebufo = false;
		rebufoTimer = 0f;
        multiplyPunishment = 1f;
		amount360 = 0f;
		if(Camera.main.GetComponent<CameraPlayer>() != null){
			Camera.main.GetComponent<CameraPlayer>().endShakeCameraConst(0f);
		}
	}//Controla el teletransporte en el caso de pulsar el botmon de teletransportar
	
	/// <summary>
	/// Moves the vehicle to the finish trigger "TriggerTrack_1" and hides it: capsule colliders,
	/// mesh renderers and the propulsor child are switched off and control is stopped. ia vehicles
	/// then run IATeleportEffect; the player also records camera start and end poses and runs
	/// CameraTeleportEffect.
	/// </summary>
	public void metaTeleport() {
		
	    if (!ia) {
		    GetComponent<CameraController>().camP.GetComponent<CameraPlayer>().enabled = false;
	    }
	    if (GetComponent<CameraController>().isActiveAndEnabled) {
		    startCameraRotation = GetComponent<CameraController>().camP.GetComponent<Camera>().transform.rotation;
	    }
	    timeOnAir = 0f;
	    CollisionTriggerControl  ctc = GetComponent<CollisionTriggerControl>();
	    //Calculo del Transform de la meta
	    Transform meta = TriggersManager.Instance.getTriggerGameObject("track", "TriggerTrack_1").transform;
	    // The lateral offset is the vehicle's x in this checkpoint's local space, applied again
	    // along the finish's right axis; height is the racer start height plus 2.5.
	    Transform t = ctc.GetActualCheckpoint().First;

	    //Calculo del desplazamiento en el eje lateral de la meta.
	    transform.position = new Vector3(meta.position.x, GetComponent<CollisionTriggerControl>().racer.iniPos.position.y + 2.5f, meta.position.z) + meta.right * (t.InverseTransformPoint(this.transform.position).x);

	    // Stored so CameraTeleportEffect can put the vehicle back here when it begins.
	    lastP = transform.position;

	    transform.rotation = meta.rotation;
		
	    // Read before velocity is zeroed below, so the coroutines can restore the same speed along
	    // the new forward.
	    lastVe = GetComponent<Rigidbody>().velocity.magnitude;
	    
	    foreach (CapsuleCollider ccol in GetComponents<CapsuleCollider>()) {
		ccol.enabled = false;
	    }
	    
	    foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>()) {
		    mr.enabled = false;
	    }
	    transform.FindChild(this.name.Substring(0, this.name.Length - 7)).FindChild("Propulsor" + this.name.Substring(0, this.name.Length - 7)).gameObject.SetActive(false);

	    if (ia) {
		    GetComponent<Rigidbody>().velocity = 0 * transform.forward;
		    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		    bCarSimpleControllerActivated = false;
		    StartCoroutine(IATeleportEffect());

	    } else {
		    GetComponent<Rigidbody>().velocity = 0 * transform.forward;
		    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		    // Saved so the last phase of the camera effect can ease back to it from 140.
		    lastFieldOfView = GetComponent<CameraController>().camP.GetComponent<Camera>().fieldOfView;
		    bCarSimpleControllerActivated = false;
		    startCameraPosition = GetComponent<CameraController>().camP.transform.position;
		    GetComponent<CameraController>().camP.GetComponent<CameraPlayer>().lastTarget.position = transform.position;
		    GetComponent<CameraController>().camP.GetComponent<CameraPlayer>().lastTarget.rotation = transform.rotation;
		    // Camera target is the third-person offset from the new pose: x to the right, y up and
		    // z behind.
		    finishCameraPosition = transform.position + (transform.right * GetComponent<CameraController>().thirdPersonOffsets.x + transform.up * GetComponent<CameraController>().thirdPersonOffsets.y - transform.forward * GetComponent<CameraController>().thirdPersonOffsets.z);
		    finishCameraRotation = transform.rotation;
		    StartCoroutine(CameraTeleportEffect());
	    }
	    restarPunishmentTurboAndOthers();
	    GetComponent<IAController>().resetActualPoint();
	}
	
	/// <summary>
	/// Swaps position and rotation with racer r's vehicle; velocities are left unchanged.
	/// </summary>
	public void swapRacerPos(int r) {
		
		Transform racerPos = RacerManager.Instance.getRacer(r).getVehicle().transform;

		Vector3 pos = racerPos.position;
		Quaternion rot = racerPos.rotation;
		
		Vector3 posThis = transform.position;
		Quaternion rotThis = transform.rotation;
		
		transform.position = pos;
		transform.rotation = rot;
		
		racerPos.position = posThis;
		racerPos.rotation = rotThis;
	}
	
	public void setSuspensionOnGround(bool b)
	{
		suspensionOnGround = b;
	}
	
	
	/// <summary>
	/// Control settings are read from PlayerPrefs every frame. On Android and iPhone, "Classic" or
	/// "Accelerometer" select the type and any other string keeps the previous one; other platforms
	/// always use Pad. Any nonzero AutoAccel turns AutoAcel on.
	/// </summary>
	private void Update()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string ControlSelected = PlayerPrefs.GetString("ControlSelected");
			
			if(ControlSelected == "Classic")
			{
				controlType = ControlType.Classic;
			}else if (ControlSelected == "Accelerometer"){
				controlType = ControlType.Accelerometer;
			}
			int AccelerateOn = PlayerPrefs.GetInt("AutoAccel");
			if(AccelerateOn == 0)
			{
				AutoAcel = false;
			}else{
				AutoAcel = true;
			}
		}else{
			string ControlSelected = PlayerPrefs.GetString("ControlSelected");
			controlType = ControlType.Pad;
			int AccelerateOn = PlayerPrefs.GetInt("AutoAccel");
			if(AccelerateOn == 0)
			{
				AutoAcel = false;
			}else{
				AutoAcel = true;
			}

		}
		// grounded is refreshed per frame here, so FixedUpdate uses the value from the latest
		// Update.
		grounded = UpdateGravity();
		
		if(bRebufo){
			rebufoTimer = 10f;
		}else{
			rebufoTimer = Mathf.Clamp(rebufoTimer - Time.deltaTime,0f,10f);
		}

		// The rank display is updated only after the game has started.
		if(ia)
        {
            if(positionsGUI != null)
            {
                int rank = GetComponent<CollisionTriggerControl>().racer.getRank();
				if(GameRulesManager.Instance.rules.isGameStart()){
					positionsGUI.GetComponent<PositionsGUI>().updatePos(rank);
				}
            }
            
        }
	}
	//Actualiza si esta dado la vuelta
	
	public bool isTurnedDown()
	{
		// Casts rays along the vehicle's up from 1 unit left and 1 unit right; any hit on an
		// object not named like this one means something is above the roof. It returns on the
		// first such hit, and turned is reset to false on each call.
		turned = false;
		bool ret = false;
		for(int i = 0; i < 2; i++)
		{
			
			float s = (i == 0) ? -1f : 1f;
			Vector3 pos = transform.position + transform.right * s;
			RaycastHit[] hits;

			hits = Physics.RaycastAll(pos, transform.up, rayDistanceFlip);
			Ray ray = new Ray(pos, transform.up);
			Debug.DrawRay(pos, transform.up * rayDistanceFlip, Color.blue);
			
			for (int j = 0; j < hits.Length; ++j) {
				
				if (hits[j].transform.name != transform.name) {
					ret = true;
					turned = true;
					return true;
					
				}
			}
		}
		return ret;
	}


	/// <summary>
	/// Returns true only if a downward hit is tagged Tracks, UltraGravity or Ice. The first hit is
	/// the starting candidate, and a nearer tagged hit replaces it, so an untagged first hit can
	/// still give the normal. Gravity is set along that normal, scaled by forceUltraGravityLerp.
	/// </summary>
	bool UpdateGravity() {
		RaycastHit[] allHits;

		allHits = Physics.RaycastAll(transform.position, -transform.up, rayDistance); 
		RaycastHit hit;
		myGravity = new Vector3(0, gravity, 0);
		iceTag = false;
		// Starts beyond the ray length; it is overwritten as soon as any hit exists.
		float currentDistance = rayDistance + 1f;
		bool ret = false;

		if (allHits.Length != 0) {
						hit = allHits [0];
						currentDistance = Vector3.Distance(transform.position, allHits[0].point);
			for(int i = 0; i < allHits.Length; i++){
				if(allHits [i].transform.tag == "Tracks" || allHits [i].transform.tag == "UltraGravity" || allHits [i].transform.tag == "Ice"){
					float myDistance = Vector3.Distance(transform.position, allHits[i].point);

					if(myDistance < currentDistance){
						
						hit = allHits[i];
						currentDistance = myDistance;
					}
					ret = true;
				}
			}
						Vector3 hitNormal = hit.normal;
		
						// Eases toward forceUltraGravity on "_ug" surfaces and back to 1
						// elsewhere; from 1 toward 5 with a 0.02 s frame it becomes 1 + 4 × 0.04 =
						// 1.16.
						if(hit.transform.name.Contains("_ug")){
							forceUltraGravityLerp = Mathf.Lerp(forceUltraGravityLerp, forceUltraGravity, Time.deltaTime * 2f);
						}else{
							forceUltraGravityLerp = Mathf.Lerp(forceUltraGravityLerp, 1f, Time.deltaTime * 10f);
			}		

						// The local z part is removed so gravity never speeds up or slows the
						// vehicle along its heading.
						myGravity = hit.normal * gravity * forceUltraGravityLerp;
						myGravity = transform.InverseTransformDirection(myGravity);
						myGravity.z = 0;
						myGravity = transform.TransformDirection(myGravity);
		

			
			// Landing with |amount360| of 700 or more gives b360 for twice time360, 4 s by
			// default; 330 up to 700 gives time360. A value of -400 counts as 400 and gives 2 s.
			// Both cases mark the racer, show Onda360, play the sound and add 10 achievement
			// progress.
			if(Mathf.Abs(amount360) >= 700)
			{
				Racer r = GetComponent<CollisionTriggerControl>().racer;
				r.airRotation360 = true;
				b360 = true;
				timer360 = time360 *2;
				
				Onda360.SetActive(true);
				GetComponentInChildren<EngineSound>().play360();
				SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._360_10, 10);

			} else if(Mathf.Abs(amount360) >= 330 && Mathf.Abs(amount360) < 700){
				Racer r = GetComponent<CollisionTriggerControl>().racer;
				r.airRotation360 = true;
				b360 = true;
				timer360 = time360;
				
				Onda360.SetActive(true);
				
				GetComponentInChildren<EngineSound>().play360();
				
				
				SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._360_10, 10);
				
			}
			amount360 = 0;
			
			// iceTag comes from the chosen hit only.
			if((hit.transform.tag == "Ice"))
			{
				iceTag = true;
			}
		}

		return ret;

	}
	
	/// <summary>
	/// Starts from the current velocity as myVel, damps sideways speed on the ground, turns it with
	/// steering and adds throttle. It then applies myVel minus the velocity as a velocity change,
	/// plus separate deceleration, ice and gravity forces. Angular velocity is zeroed before and
	/// after, so rotation comes only from RotateAround.
	/// </summary>
	private void FixedUpdate()
	{
		if(bCarSimpleControllerActivated){
			
			if(!GetComponentInChildren<EngineSound>().getStarted())	{
				GetComponentInChildren<EngineSound>().StartEngine();
			}
			// Clears every constraint each active step, undoing the freeze set in metaTeleport.
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			
			// suspensionOnGround is set back to true after counting, so the off-ground report must
			// arrive every step to keep timeAutoRespawn growing.
			if(!suspensionOnGround || (!grounded && GetComponent<CollisionTriggerControl>().bRoze))
			{
				timeAutoRespawn += Time.deltaTime;
				suspensionOnGround = true;
			}else{
				timeAutoRespawn = 0.0f;
			}
			maxVel = maxSpeed;
			
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			
			Vector3 vel = GetComponent<Rigidbody>().velocity;
			Vector3 loc_vel = transform.InverseTransformDirection(vel);
			
			Vector3 myVel = loc_vel;
			if (grounded)
			{
				// While grounded, 70% of sideways speed is kept each step.
				myVel.x *= 0.7f;
			}
			myVel = transform.TransformDirection(myVel);

			if(loc_vel.z < -2.0f && v_a < 0.0f)
			{
				backVel = -1f;
			}else if(loc_vel.z >= -2.0f && v_a > 0.0f){
				backVel = 1f;
			}
			
			

			float dRot_x = 0.0f;
			float dRot_y = 0.0f;
 		
			if (grounded)
			{
					myUp = GetComponent<Rigidbody>().transform.up;
					lastCameraUp = Camera.main.transform.up;
			}
			if(h_a != 0.0f)
			{
				
				// Turn rate falls linearly from max_rotation_factor at rest to min_rotation_factor
				// at maxVel; with max 100, min 40, maxVel 50 and speed 25: (−60/50) × 25 + 100 =
				// 70. The clamp floor is 20% of the minimum.
				dRot_x = ((min_rotation_factor - max_rotation_factor) / maxVel) * Mathf.Abs(loc_vel.z) + max_rotation_factor;
				dRot_y = ((min_rotation_factor - max_rotation_factor) / maxVel) * Mathf.Abs(loc_vel.z) + max_rotation_factor;
				// dRot_y only feeds the visual roll, so ice changes how the body leans, not how
				// fast it turns.
				if(iceTag){
					dRot_y += dRot_y * minRotFactorIce;
					dRot_y = Mathf.Clamp(dRot_y, min_rotation_factor * 0.2f, max_rotation_factor);
				}else{
					dRot_y = Mathf.Clamp(dRot_y, min_rotation_factor * 0.2f, max_rotation_factor);
				}
				dRot_x = Mathf.Clamp(dRot_x, min_rotation_factor * 0.2f, max_rotation_factor);
				dRot_y *= h_a * Time.deltaTime * backVel;
				dRot_x *= h_a * Time.deltaTime * backVel;
			
				// Velocity is rotated by the same angle as the body, so the direction of travel
				// follows the nose instead of sliding.
				if (grounded && !iceTag)
				{
					GetComponent<Rigidbody>().transform.RotateAround(GetComponent<Rigidbody>().transform.position, myUp, dRot_x);
					
					Quaternion aux = Quaternion.AngleAxis(dRot_x, myUp);
					myVel = aux * myVel;
				}else
				{
					GetComponent<Rigidbody>().transform.RotateAround(GetComponent<Rigidbody>().transform.position, lastCameraUp, dRot_x);
					Quaternion aux = Quaternion.AngleAxis(dRot_x, lastCameraUp);
					myVel = aux * myVel;
				}
				
			}
			// Multiplying by backVel a second time cancels its sign, so the visual roll does not
			// mirror when reversing.
			dRot_x *= backVel;
			dRot_y *= backVel;
			
			
			// Exponential smoothing: with inertia 0.9, each step keeps 90% of the old value and
			// takes 10% of the new.
			ang_val = ang_val * z_rotation_inertia + dRot_y * (1.0f - z_rotation_inertia);
			
			// Sets an absolute local rotation about z, not an accumulated one.
			vehicle_obj.localRotation = Quaternion.AngleAxis(-ang_val * z_rotation_factor * Time.deltaTime, new Vector3(0, 0, 1));
			
			
			//Acceleration
			if (grounded) {
				if (v_a != 0.0f) {
					float acel = aceleration;

					// Only one cap applies, in this order: turbo or ice, then bRebufo at 1.05 ×
					// maxSpeed, then b360.
					if (bInTurbo || iceTag) {
						acel *= acelerationTurboFactor;
						maxVel = maxSpeed * maxSpeedTurboFactor;
					}else if(bRebufo){
						maxVel = maxSpeed * 1.05f;
					}else if(b360){
						maxVel = maxSpeed * ventaja360;
					}else{
						maxVel = maxSpeed;
					}
					// Negative v_a brakes while local forward speed is positive and reverses
					// otherwise.
					if (v_a < 0.0f) {	//Braking or backward
						float cosAngle = loc_vel.z;
						if (cosAngle > 0.0f)		//Braking
							acel *= brakeMultiply;
						else						//just backward
							acel *= acelerationBackwardsMultiply;
					}
					// Thrust tapers to zero at the cap: speed 30 with maxVel 40 leaves 25% of
					// acel.
					acel *= 1 - Mathf.Clamp(GetComponent<Rigidbody>().velocity.magnitude / maxVel, 0.0f, 1.0f);
					
					myVel += GetComponent<Rigidbody>().transform.forward * v_a * acel * Time.deltaTime;
				}
				
				Vector3 desceleratingVector = Vector3.zero;
				float vel_magnitude = vel.magnitude;
				
				// Drag proportional to velocity applies with no throttle, with negative throttle
				// while moving, when slowed, when punished, or above the cap.
				if (v_a == 0.0f || (v_a < 0.0f && vel_magnitude > 0.0f) || (v_a > 0.0f && vel_magnitude < 0.0f) || grounded == false || bSlowCar == true || multiplyPunishment != 1f || (vel_magnitude > maxVel))  {
					
					//Deceleration proportional to velocity
					desceleratingVector = -vel * deceleration;
				}
				
				// A slowed car multiplies the drag by collisionPunishment, and the punishment
				// factor multiplies it again below.
				if (bSlowCar) {
					desceleratingVector *= collisionPunishment;
				}
				
				
				desceleratingVector *= multiplyPunishment ;
				GetComponent<Rigidbody>().AddForce(desceleratingVector, ForceMode.Acceleration);
				// Children Susp0 through Susp4 are re-enabled on every grounded step, so all five
				// must exist.
				for(int i = 0; i <= 4; i++){
					transform.FindChild("Susp" + i).transform.gameObject.SetActive(true);
				}
				timeOnAir = 0.0f;
				//Almacenamos el último transform
				rotationAfterJump = GetComponent<Rigidbody>().transform.right;
			
			}else{

				timeOnAir +=  Time.deltaTime;
				
				// Pitch turns around the right axis saved at the last grounded step, so it does
				// not drift with roll; roll turns around the current forward axis.
				float pitchStep = airRotation * Time.deltaTime * rotateAir * TimerRotationAir1;
				float rollStep = airRotation2 * Time.deltaTime * rotateAir2 * TimerRotationAir2;
				
				if(ia){
					pitchStep = airRotation * Time.deltaTime * rotateAir * 0.5f;
				}
				GetComponent<Rigidbody>().transform.RotateAround(GetComponent<Rigidbody>().transform.position, rotationAfterJump, pitchStep);
				GetComponent<Rigidbody>().transform.RotateAround(GetComponent<Rigidbody>().transform.position, GetComponent<Rigidbody>().transform.forward, rollStep);
				// Stored roll stops growing once its size reaches 700; the last step may pass it.
				if(Mathf.Abs(amount360) < 700)
				{
					amount360 +=  rollStep;
				}

			}
			
			
			
			
			// Decays 2 per second and is floored at 1, so effects end when the penalty has fully
			// decayed.
			multiplyPunishment =  multiplyPunishment - Time.deltaTime*2;
			multiplyPunishment = multiplyPunishment < 1f ? 1f : multiplyPunishment;
			// While punished or punishSuperSalida is set, every punishment particle system is
			// enabled and looping; for racer id 0 the parent's vibration is also turned on.
			if(multiplyPunishment != 1f || punishSuperSalida == true ){
				for(int i = 0; i < punishmentParticleSystem.Length; i++){
				
					if(!punishmentParticleSystem[i].activeSelf)
						punishmentParticleSystem[i].SetActive(true);
				
					if(!punishmentParticleSystem[i].GetComponent<ParticleSystem>().isPlaying)
						punishmentParticleSystem[i].GetComponent<ParticleSystem>().Play();
				
					punishmentParticleSystem[i].GetComponent<ParticleSystem>().loop = true;
					
					if(GetComponent<CollisionTriggerControl>().racer.getID() == 0)
						punishmentParticleSystem[i].transform.parent.GetComponent<EnableVibration>().enableVibration = true;
					
					
					if(multiplyPunishment != 1f && multiplyPunishment != 1f){
						// Particle size is the factor divided by 7 and doubled, clamped to the min
						// and max; a factor of 14 gives 4.
						punishmentParticleSystem[i].GetComponent<ParticleSystem>().startSize = Mathf.Clamp((multiplyPunishment/7f) *2f , minPunishmentParticleSize, maxPunishmentParticleSize);
						engineS.updatePunishment();
					}else if(punishSuperSalida == true){
						// Size shrinks as superSalidaAcceleration nears
						// superSalidaEngineOpportunity; a ratio of 0.25 gives 3.
						punishmentParticleSystem[i].GetComponent<ParticleSystem>().startSize = 4* (1 - transform.GetComponent<Supersalida>().superSalidaAcceleration/transform.GetComponent<Supersalida>().superSalidaEngineOpportunity);
					}
				}
				
				shake.activeShake = true;
				shake.bPunish = true;
				
			}else{
				// Looping is turned off so the current particles finish on their own.
				shake.stop();
				for(int i = 0; i < punishmentParticleSystem.Length; i++){
					punishmentParticleSystem[i].GetComponent<ParticleSystem>().loop = false;
					punishmentParticleSystem[i].transform.parent.GetComponent<EnableVibration>().enableVibration = false;
					engineS.stopPunishment();
				}
				
				
			}
			
			
			
			
			// The velocity change needed to reach myVel from the current velocity.
			Vector3 myForce = myVel - vel;


			// On ice only part of that change is applied; after leaving ice the factor eases back
			// toward 1 at iceRecovery per second.
			if(iceTag){
				iceFactor = multiplyAngularDecrementIce;
			}else{
				iceFactor = Mathf.Lerp(iceFactor, 1f, Time.deltaTime * iceRecovery);
			}
			GetComponent<Rigidbody>().AddForce(myForce * iceFactor, ForceMode.VelocityChange);

			if(iceTag){
				// Ice adds a direct push along the nose, scaled by v_a, on top of the partial
				// correction.
				GetComponent<Rigidbody>().AddForce(iceAceleration * GetComponent<Rigidbody>().transform.forward * v_a, ForceMode.Acceleration);
			}


			GetComponent<Rigidbody>().AddForce(myGravity, ForceMode.Acceleration);
			
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			
		}else{
			
			GetComponent<Rigidbody>().AddForce(myGravity, ForceMode.Acceleration);
			// While disabled, suspension children are shown when an enabled Supersalida is
			// present.
			if(transform.GetComponent<Supersalida>() != null && transform.GetComponent<Supersalida>().enabled){
				for(int i = 0; i <= 4; i++){
					transform.FindChild("Susp" + i).transform.gameObject.SetActive(true);
				}
				
			}
			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
		
		// The b360 timer counts down whether or not control is enabled, then hides Onda360 when it
		// runs out.
		if(b360){
			if(timer360 > 0){
				timer360 -= Time.deltaTime;
				
			}else{
				b360 = false;
				Onda360.SetActive(false);
			}
		}
		
	}
	
	
	
	public void setbSlowCar(bool b)
	{
		bSlowCar = b;
	}
	
	/// <summary>
	/// Penalty is the squared alignment of the normalized lastVelocity with the contact normal in
	/// local space, × 20 × speed/200 clamped to 1. A head-on hit at speed 100 gives 1 × 20 × 0.5 =
	/// 10, which decays back to 1 in 4.5 s. It only raises the current value and plays the sound.
	/// </summary>
	public void setMultiplyPunishment2(Vector3 normal, Vector3 point, Transform t, Vector3 lastVelocity)
	{
		Vector3 Nonnormal = -normal;
		float dot = Mathf.Abs(Vector3.Dot(Vector3.Normalize(lastVelocity), transform.InverseTransformDirection(normal)));
		
		float multipleCollX = Mathf.Abs(dot) * Mathf.Abs(dot) * 20 * Mathf.Clamp01(Vector3.Magnitude(lastVelocity) / 200f);
        if (multiplyPunishment < multipleCollX){
			multiplyPunishment = multipleCollX;
			engineS.playPunishment();
		}
	}

	public float getMultiplyPunishment(){
		return multiplyPunishment;
	}

	/// <summary>
	/// Casts from 2 units ahead along forward tilted 0.45 degrees about the right axis, up to
	/// d_rebufo_racer; sets bRebufo when another Racer-tagged object is hit and forward speed is at
	/// least speedRebufo. It resets to false first.
	/// </summary>
	void UpdateRebufo() {
		bRebufo = false;
		
		Vector3 pointDirection = Quaternion.AngleAxis(0.45f,transform.right) * transform.forward;
		Vector3 pos = transform.position + transform.forward * 2.0f;
		Ray r = new Ray(pos,pointDirection);
		Debug.DrawLine(r.origin, r.origin+r.direction *d_rebufo_racer);
		RaycastHit[] hits = Physics.RaycastAll(r,d_rebufo_racer);
		
		float distance = Mathf.Infinity;
		if(hits.Length > 0) 
		{ 
			for(int i=0; i< hits.Length; i++){
				if (hits[i].transform.tag == "Racer") 
				{ 
					if(hits[i].transform != transform){
						float velocity = transform.InverseTransformDirection(transform.GetComponent<Rigidbody>().velocity).z;
						distance = Vector3.Distance(hits[i].point, pos);
						if(distance < d_rebufo_racer && velocity >= transform.GetComponent<CarSimpleController>().speedRebufo) 
						{ 
							bRebufo = true; 
						} 
					}
				} 
			}
		}
	}

	public float getAirRotation(){
		return airRotation;
	}

	public void setAirRotation(float v){
		airRotation = v;
	}


	public float getAirRotation2(){
		return airRotation2;
	}
	
	public void setAirRotation2(float v){
		airRotation2 = v;
	}

	public float getV_A(){
		return v_a;
	}

	public void setV_A(float v){
		v_a = v;
	}

	public float getH_A(){
		return h_a;
	}
	
	public void setH_A(float v){
		h_a = v;
	}

	/// <summary>
	/// Freezes physics with Time.timeScale 0 and pins the vehicle at lastP, then runs in unscaled
	/// time: the field of view widens to 140, the camera moves and turns to its target, control and
	/// colliders return with speed lastVe along the new forward, and the field of view eases back.
	/// </summary>
	IEnumerator CameraTeleportEffect() {
		bTeleporting = true;
		Time.timeScale = 0f;
		GetComponent<Rigidbody>().velocity = 0 * transform.forward;
		transform.position = lastP;
		
		while( timerCameraTeleportEffect < timeCameraTeleportEffect ) {
			timerCameraTeleportEffect += Time.unscaledDeltaTime;
			Camera.main.fieldOfView = Mathf.Lerp(lastFieldOfView, 140f, timerCameraTeleportEffect / timeCameraTeleportEffect);
			yield return null;
		}
		// Loops until both camera timers finish; CameraPlayer is re-enabled once the position
		// phase is done and control is still off.
		while( timerCameraTeleportEffect2 < timeCameraTeleportEffect2 || timerCameraTeleportEffect3 < timeCameraTeleportEffect3) {
			timerCameraTeleportEffect2 += Time.unscaledDeltaTime;
			timerCameraTeleportEffect3 += Time.unscaledDeltaTime;
			Camera.main.transform.position = Vector3.Lerp(startCameraPosition, finishCameraPosition, timerCameraTeleportEffect3 / timeCameraTeleportEffect3);
			Camera.main.transform.rotation = Quaternion.Lerp(startCameraRotation, finishCameraRotation, timerCameraTeleportEffect2 / timeCameraTeleportEffect2);
			if( timerCameraTeleportEffect3 >= timeCameraTeleportEffect3 && !bCarSimpleControllerActivated) {
				GetComponent<CameraController>().camP.GetComponent<CameraPlayer>().enabled = true;
			}
			yield return null;
		}
		
		foreach (CapsuleCollider ccol in GetComponents<CapsuleCollider>()) {
			ccol.enabled = true;
		}
		
		bCarSimpleControllerActivated = true;
		
		GetComponent<Rigidbody>().velocity = lastVe * transform.forward;
		while( timerCameraTeleportEffect4 < timeCameraTeleportEffect4) {
			timerCameraTeleportEffect4 += Time.unscaledDeltaTime;
			Camera.main.fieldOfView = Mathf.SmoothStep(140f, lastFieldOfView, timerCameraTeleportEffect4 / timeCameraTeleportEffect4);
			yield return null;
		}
	 	foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>()) {
		    mr.enabled = true;
		}
		
		transform.FindChild(this.name.Substring(0, this.name.Length - 7)).FindChild("Propulsor" + this.name.Substring(0, this.name.Length - 7)).gameObject.SetActive(true);
		// Timers are reset so the effect can run again, then timeScale goes back to 1 and
		// bTeleporting is cleared.
		timerCameraTeleportEffect = 0f;
		timerCameraTeleportEffect2 = 0f;
		timerCameraTeleportEffect3 = 0f;
		timerCameraTeleportEffect4 = 0f;
		restarPunishmentTurboAndOthers();
		bTeleporting = false;
		Time.timeScale = 1f;
		yield return null;
	}

	/// <summary>
	/// Restores everything in one step with no camera work: control back on, speed lastVe along the
	/// new forward, renderers, colliders and propulsor shown again.
	/// </summary>
	IEnumerator IATeleportEffect() {
		GetComponent<Rigidbody>().velocity = 0 * transform.forward;
		bCarSimpleControllerActivated = true;
		GetComponent<Rigidbody>().velocity = lastVe * transform.forward;
		foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>()) {
			mr.enabled = true;
		}
		foreach (CapsuleCollider ccol in GetComponents<CapsuleCollider>()) {
			ccol.enabled = true;
		}
		transform.FindChild(this.name.Substring(0, this.name.Length - 7)).FindChild("Propulsor" + this.name.Substring(0, this.name.Length - 7)).gameObject.SetActive(true);
		restarPunishmentTurboAndOthers();
		yield return null;
	}

	/// <summary>
	/// True while CameraTeleportEffect is running.
	/// </summary>
	public bool GetBTeleportint() {
		return bTeleporting;
	}
}
