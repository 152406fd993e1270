/*
 * Drives a race camera that follows target's car from behind in third person or sits inside it in
 * first person, and places on-screen bars for AI racers and other objects close behind it.
 * FixedUpdate moves the third-person camera: a helper transform, lastTarget, copies the car's
 * position and eases toward its rotation. The desired spot is built in that helper's axes and
 * approached per axis with inertia, then the aim gets shake and a roll from the filtered
 * accelerometer. Update handles first person and the warning bars, whose list Start fills in the
 * same racer order Update walks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraPlayer : MonoBehaviour
{

    /// <summary>
    /// Extra objects checked each Update for a warning bar alongside the AI racers; their bars sit
    /// after the AI racers' bars in warningsBehind.
    /// </summary>
    public List<GameObject> targetsWarningBehind;
    /// <summary>
    /// One bar object per AI racer, created in Start; Update reads it with a counter that only
    /// advances for AI racers.
    /// </summary>
    public List<GameObject> warningsBehind;

    public Transform target;
    //Per accedir a la posicio del target per si a la cua a l'iniciar es el player
    private GameObject obj;
    /// <summary>
    /// Helper transform built in Start from a new empty GameObject. It copies target's position
    /// each step but lags its rotation, and all camera offsets are measured in its axes.
    /// </summary>
    public Transform lastTarget;

    //Configuracio de la tercera pers els valors constants
    public Vector3 thirdPersonLookAtOffset;
    public Vector3 thirdPersonOffsets;
    public Vector3 thirdPersonInertia;
    /// <summary>
    /// Per-axis inertia blended toward while airborne. Start sets it to (0.3, 1, 1), so height and
    /// depth snap and only sideways motion lags.
    /// </summary>
    public Vector3 thirdPersonInertiaAir;

    /// <summary>
    /// Current sideways look-at offset and sideways inertia, eased each step toward the ice values
    /// or toward the configured x values.
    /// </summary>
    public float thirdPersonLookAtOffsetX;
    public float thirdPersonInertiaX;
    private float rotationFactor = 0.95f;
    //Inetia per interpolar les coses
    private Vector3 actualInertia;
    //Valors rotacio
    public Vector2 thirdPersonRotation;
    //temps rotacio
    public float rotationTime = 180f;

    /// <summary>
    /// Targets used on ice: the look point shifts sideways by up to 2.5 units with the car's slide.
    /// </summary>
    private float thirdPersonLookAtOffsetIceX = 2.5f;
    private float thirdPersonInertiaIceX = 0.17f;

    public float timeOutGround = 2f;
    private float actualTimeOutGround;
    /// <summary>
    /// Set while airborne so that the first grounded step restarts the ground rotation blend.
    /// </summary>
    private bool firstTimeGround = true;

    private Vector3 lastAccelValue;

    private float filterForce = 20f; // Force applied on the input of the accelerometer (higher = quicker response - lower = more lately)

    /// <summary>
    /// Filtered accelerometer reading; its x component sets the camera roll.
    /// </summary>
    private Vector3 lowPassValue;

    //Rotacion
    public bool firstPerson;
    public Vector3 FirstPersonOffsets;
    /// <summary>
    /// Moves the camera to the front of the car by flipping the sign of the depth offset, and also
    /// blocks the reverse swing.
    /// </summary>
    public bool lookBack;

    //Variables per a la barra d'alerta
    public float distanceWarning = 60f;
    /// <summary>
    /// Bar scale runs from minSizeWarning for a racer at distanceWarning up to minSizeWarning plus
    /// factorEscaladoWarning for a racer at the camera.
    /// </summary>
    public float minSizeWarning = 1.5f;
    public float factorEscaladoWarning = 1f;

    //Variables aereas
    public float distanciaMaxima;
    /// <summary>
    /// Blend factors in 0..1 that ease lastTarget's rotation toward the car. The air factor grows
    /// slowly and resets while air rotation input is given; the ground factor restarts on each
    /// landing.
    /// </summary>
    public float timeInterpAir;
    public float timeInterpGround;   

    //Variables Screen shake
    public bool constante;
    /// <summary>
    /// constante keeps shake at full strength until endShakeCameraConst; decreciente scales it down
    /// as shake_time_actual runs out.
    /// </summary>
    public bool decreciente;
    public float shake_amount;
    public float shake_amount_actual;
    public float shake_time;
    public float shake_time_actual;

    /// <summary>
    /// Desired camera position from the latest step, before inertia smoothing is applied.
    /// </summary>
    public Vector3 posToBe;

    void Awake()
    {
        // The far clip distance comes from the current graphic profile.
        this.transform.GetComponent<Camera>().farClipPlane = SceneManager.Instance.GetComponent<GraphicProfilesManager>().GetCameraFarValueProfile();
    }

    void Start()
    {
        // Seeds the filter with the current reading so that the roll does not start from zero.
        lowPassValue = ScreenOrientationVariableParametersManager.Instance.accelerometer;
        // The helper is a separate object so that moving it never moves target; it starts at the
        // car's pose.
        obj = new GameObject();
        lastTarget = obj.transform;
        thirdPersonInertiaAir = new Vector3(0.3f, 1f, 1f);
        lastTarget.position = target.position;
        lastTarget.rotation = target.rotation;


        new WaitForEndOfFrame();
        int i = 0;
        // Bars are created only for AI racers, in the order of racers.Values. Update walks the
        // same collection and pairs bar i with the i-th AI racer.
        foreach (Racer r in RacerManager.Instance.racers.Values)
        {
            if (r.getVehicle().GetComponent<CarSimpleController>().ia)
            {
                GameObject barra = (GameObject)Instantiate(Resources.Load("GUI/WarningBehindGUI"));

                warningsBehind.Add(barra);
            }
            i++;
        }
        shake_amount_actual = 0;
        shake_time_actual = 0;
    }

    void FixedUpdate()
    {
        FU();
    }

    /// <summary>
    /// One camera step: it eases the ice values, updates lastTarget from the grounded or airborne
    /// state, builds the desired position and look point, smooths the position per axis, then sets
    /// the rotation with shake and accelerometer roll. It does nothing while target is null, and in
    /// first person only the ice easing runs.
    /// </summary>
    public void FU()
    {
        float accelDegrees = ScreenOrientationVariableParametersManager.Instance.sensibilityAccelDegrees;

        if (target == null) return;
        CarSimpleController cs = target.GetComponent<CarSimpleController>();
        Vector3 actualVelocity = cs.GetComponent<Rigidbody>().velocity;
        // Velocity in the car's own axes, so z is forward speed and is negative when reversing.
        Vector3 velocity = cs.transform.InverseTransformDirection(actualVelocity);

        //Varaibles pel hielo
        if (cs.iceTag && velocity.z > 15)
        {
            // On ice and above 15 forward, the look point leans with the slide; dir is a side
            // value from Utilities.AngleDir comparing forward with velocity about up.
            int dir = (Utilities.AngleDir(cs.GetComponent<Rigidbody>().transform.forward, cs.GetComponent<Rigidbody>().velocity.normalized, cs.GetComponent<Rigidbody>().transform.up));
            if (velocity.z < -2.0f)
                dir = -dir;
            // The slide angle is capped at 10 degrees and mapped to -1..1 with the side sign. For
            // example, a 5 degree slide with dir 1 at half of maxSpeed gives -0.5, then -0.25, so
            // the look point drifts toward 2.5 × -0.25 = -0.625.
            float val = Mathf.Clamp(Vector3.Angle(cs.GetComponent<Rigidbody>().transform.forward, cs.GetComponent<Rigidbody>().velocity.normalized), 0, 10);
            val = val * -dir / 10;

            val *= Mathf.Clamp(cs.GetComponent<Rigidbody>().velocity.magnitude / cs.maxSpeed, 0, 1);


            // Both eases use a factor of twice the frame time, so each step closes part of the gap
            // instead of jumping.
            thirdPersonLookAtOffsetX = Mathf.Lerp(thirdPersonLookAtOffsetX, thirdPersonLookAtOffsetIceX * val, Time.deltaTime * 2);
            thirdPersonInertiaX = Mathf.Lerp(thirdPersonInertiaX, thirdPersonInertiaIceX, Time.deltaTime * 2);
        }
        else
        {
            // Off ice, the sideways look-at offset returns to the configured value four times more
            // slowly than it moved on ice.
            thirdPersonLookAtOffsetX = Mathf.Lerp(thirdPersonLookAtOffsetX, thirdPersonLookAtOffset.x, Time.deltaTime * 0.5f);
            thirdPersonInertiaX = Mathf.Lerp(thirdPersonInertiaX, thirdPersonInertia.x, Time.deltaTime * 2);
        }

        //Calcule tercera persona
        if (target != null && firstPerson == false)
        {
            // A value of -1 puts the camera behind the car, so a depth offset of 12 places it 12
            // units along -forward; lookBack makes it 1, which puts the camera in front.
            int lookB = -1; //Rotacion de camara
            if (lookBack == true)
                lookB = 1;

            

            if (cs.isGrounded())
            {
                timeInterpAir = 0f;
                // firstTimeGround is set while airborne, so the first grounded step restarts the
                // blend and a landing eases in instead of snapping.
                if(firstTimeGround)
                {
                    firstTimeGround = false;
                    timeInterpGround = 0f;
                }

                // Grows by 0.5 per second, so rotation following reaches a full snap after 2
                // seconds on the ground.
                timeInterpGround = Mathf.Clamp(timeInterpGround + Time.deltaTime * 0.5f, 0f, 1f);

                actualInertia = new Vector3(thirdPersonInertiaX, thirdPersonInertia.y, thirdPersonInertia.z);

                // Position is copied exactly; only the rotation lags.
                lastTarget.position = target.position;
                lastTarget.rotation = Quaternion.Lerp(lastTarget.rotation, target.rotation, timeInterpGround);

                // Driving backwards faster than 15 while not looking back swings the camera around
                // the car by up to 180 degrees at rotationTime degrees per second, which takes 1
                // second at 180. Otherwise it swings back toward 0.
                if (target.transform.InverseTransformDirection(target.GetComponent<Rigidbody>().velocity).z < -15 && lookB == -1)
                {
                    thirdPersonRotation.x = Mathf.Clamp(thirdPersonRotation.x + Time.deltaTime * rotationTime, 0, 180);
                }
                else
                {
                    thirdPersonRotation.x = Mathf.Clamp(thirdPersonRotation.x - Time.deltaTime * rotationTime, 0, 180);
                }
            }
            else if (!cs.isGrounded())
            {
                firstTimeGround = true;
                // In the air, inertia eases toward thirdPersonInertiaAir, so the camera tracks
                // height and depth more tightly.
                actualInertia = Vector3.Lerp(actualInertia, thirdPersonInertiaAir, Time.deltaTime);

                // While either air rotation input is non-zero, the helper follows the car's
                // rotation but keeps its own current z angle.
                if (cs.getAirRotation2() != 0f || cs.getAirRotation() != 0f)
                {
                    timeInterpAir = 0f;
                    Vector3 targetEuler = target.localEulerAngles;
                    targetEuler.z = lastTarget.localEulerAngles.z;
                    lastTarget.rotation = Quaternion.Lerp(lastTarget.rotation, Quaternion.Euler(targetEuler), Time.deltaTime);
                }
                else
                {
                    // Without air input, the follow factor grows only 0.05 per second and takes 20
                    // seconds to reach 1.
                    timeInterpAir = Mathf.Clamp(timeInterpAir + Time.deltaTime * 0.05f, 0f, 1f);
                    lastTarget.rotation = Quaternion.Lerp(lastTarget.rotation, target.rotation, timeInterpAir);
                }
                
                lastTarget.position = target.position;
            }
            //Calcul de la posicio de la camara a partir del punt a mirar.
            Vector3 myPos = lastTarget.position + lastTarget.transform.up * thirdPersonOffsets.y + lastTarget.right * thirdPersonOffsets.x + lastTarget.forward * thirdPersonOffsets.z * lookB;
            // Camera position before this step. The aim below is also computed from it, before the
            // camera moves.
            Vector3 actPos = transform.position;
            //Punt a mirar
            Vector3 lookAt = lastTarget.position + lastTarget.right * thirdPersonLookAtOffsetX + lastTarget.up * thirdPersonLookAtOffset.y + lastTarget.forward * thirdPersonLookAtOffset.z;

            // The camera orbits the look point: the offset from camera to look point is turned by
            // thirdPersonRotation.x about lastTarget.up and by .y about lastTarget.right, then the
            // camera is placed back along it. With x at 180 the camera ends up on the far side of
            // the car.
            Vector3 deltaPos = lookAt - myPos;
            deltaPos = Quaternion.AngleAxis(thirdPersonRotation.y, lastTarget.right) * Quaternion.AngleAxis(thirdPersonRotation.x, lastTarget.up) * deltaPos;
            myPos = lookAt - deltaPos;
            //Real lerp per obtenir la inertia de la camara


            Vector3 localActPos = lastTarget.transform.InverseTransformPoint(actPos);
            // Smoothing happens in the helper's local axes, so each inertia component acts on
            // sideways, height and depth separately.
            Vector3 localMyPos = lastTarget.transform.InverseTransformPoint(myPos);

            posToBe = myPos;

            // Each axis moves the given fraction of the gap per step. With a z inertia of 0.7, a
            // local z of 10 heading for 12 becomes 11.4; a factor of 1 snaps and 0 holds.
            Vector3 interpPos = new Vector3(Mathf.Lerp(localActPos.x, localMyPos.x, actualInertia.x),
                                       Mathf.Lerp(localActPos.y, localMyPos.y, actualInertia.y),
                                       Mathf.Lerp(localActPos.z, localMyPos.z, actualInertia.z));
           
            interpPos = lastTarget.TransformPoint(interpPos);
           

            updateShakeAmount();

            // Shake offsets the look point, not the position, so only the aim jitters.
            lookAt = shakePos(lookAt);
           

            //Calcul de la rotacio de la camara

            Quaternion lookRotation = new Quaternion();
            lookRotation = Quaternion.LookRotation(lookAt - transform.position, lastTarget.up);
            
            transform.rotation = lookRotation;
            transform.position = interpPos;
            
            //Rotacio per perill
            if (cs.controlType == ControlType.Accelerometer)
            {
                // Low-pass filter: each step closes 1/20 of the gap to the new reading, then the
                // camera rolls by -x times the sensitivity in degrees.
                lowPassValue = Vector3.Lerp(lowPassValue, ScreenOrientationVariableParametersManager.Instance.accelerometer, 1.0f / filterForce);
                transform.Rotate(Vector3.forward, -lowPassValue.x * accelDegrees); //Camera rotation in order to simultate tumble axis in the vehicle
            }
            else if (cs.controlType == ControlType.Normal)
            {
                // With normal controls, the roll follows the accelerometer only in the air. On the
                // ground, the filtered value decays toward zero with a factor of five times the
                // frame time, so the roll levels out.
                if (!cs.isGrounded()) //Afecta el control del mando tambien
                {
                    lowPassValue = Vector3.Lerp(lowPassValue, ScreenOrientationVariableParametersManager.Instance.accelerometer, 1.0f / filterForce);
                    transform.Rotate(Vector3.forward, -lowPassValue.x * accelDegrees); //Camera rotation in order to simultate tumble axis in the vehicle
                }
                else
                {
                    lowPassValue = Vector3.Lerp(lowPassValue, new Vector2(0,0), Time.deltaTime * 5);
                    transform.Rotate(Vector3.forward, -lowPassValue.x * accelDegrees);
                }
            }           
            
        }
    }

    private void updateShakeAmount()
    {
        // A decreasing shake scales strength by the remaining fraction. For example, shake_amount
        // 1 with shake_time 2 starts at 0.5, because shake_time_actual starts at 1, and falls to 0
        // as shakePos counts down.
        if(decreciente)
        {
            shake_amount_actual = shake_amount * shake_time_actual / shake_time;
        }
        else if(constante)
        {
            // A constant shake holds full strength and keeps the time positive, so shakePos keeps
            // applying it.
            shake_time_actual = shake_time;
            shake_amount_actual = shake_amount;
        }
    }

    /// <summary>
    /// Starts a decaying shake unless a constant one is running. The countdown always starts at 1
    /// second, and shake_t only divides the strength.
    /// </summary>
    public void startShakeCameraDec(float shake_am, float shake_t)
    {
        if (!constante)
        {
            decreciente = true;
            shake_time = shake_t;
            shake_amount = shake_am;
            shake_time_actual = 1f;
        }
    }

    public void startShakeCameraConst(float shake_am)
    {
        constante = true;
        decreciente = false;
        shake_amount = shake_am;
        // The time is set to 1 so that shakePos applies the shake; it is never counted down while
        // constante is true.
        shake_time_actual = shake_time = 1f;
    }

    /// <summary>
    /// Stops the constant shake and hands over to a decaying shake of the given amount that lasts 1
    /// second.
    /// </summary>
    public void endShakeCameraConst(float amount)
    {
        constante = false;
        shake_amount_actual = shake_time_actual = shake_time = 0f;
        startShakeCameraDec(amount, 1f);
    }

    private Vector3 shakePos(Vector3 pos)
    {
        Vector3 returnVal;
        // Offsets by a random point inside a sphere of radius shake_amount_actual. Once the time
        // is used up, it is clamped to 0 and the point passes through unchanged.
        if (shake_time_actual > 0)
        {
            returnVal = pos + Random.insideUnitSphere * shake_amount_actual;
            if (!constante)
                shake_time_actual -= Time.deltaTime;
        }
        else
        {
            shake_time_actual = 0;
            returnVal = pos;
        }
        return returnVal;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame: it places the first-person camera, then updates the warning bars.
        float accelDegrees = ScreenOrientationVariableParametersManager.Instance.sensibilityAccelDegrees;

        if (firstPerson)
        {
            //Posicio i rotacio
            Vector3 myPos = target.transform.position + target.transform.up * FirstPersonOffsets.y + target.transform.right * FirstPersonOffsets.x + target.transform.forward * FirstPersonOffsets.z;
            // In first person, the camera sits at the car plus FirstPersonOffsets in the car's
            // axes and copies its rotation; only accelerometer control adds roll here.
            transform.rotation = target.rotation;
            transform.position = myPos;
            if (target.GetComponent<CarSimpleController>().controlType == ControlType.Accelerometer)
            {  
                lowPassValue = Vector3.Lerp(lowPassValue, ScreenOrientationVariableParametersManager.Instance.accelerometer, 1.0f / filterForce);
                transform.Rotate(Vector3.forward, -lowPassValue.x * accelDegrees); //Camera rotation in order to simultate tumble axis in the vehicle
            }
        }
        //update de las warnings de proximidad de los coches ia
        if (GameRulesManager.Instance.rules.isGameEnded())
        {
            // After the race, every bar gets activationBSQs(true), the same call made wherever a
            // racer should have no bar placed.
            for (int i = 0; i < warningsBehind.Count; ++i)
                warningsBehind[i].GetComponent<WarningBehind>().activationBSQs(true);
        }
        else
        {
            // A racer gets a placed bar only when the game has started and not ended, it is more
            // than 90 degrees from the camera's forward, and it is closer than distanceWarning;
            // every other case gets activationBSQs(true).
            Vector3 posActualCamera = transform.position;
            int i = 0;
            foreach (Racer r in RacerManager.Instance.racers.Values)
            {
                GameObject racer = r.getVehicle();
                Vector3 posTarget = racer.transform.position;

                if (racer.GetComponent<CarSimpleController>().ia)
                {               
                    Vector3 direccio = racer.transform.position - posActualCamera;

                    ButtonScriptQuad bsq = warningsBehind[i].GetComponent<ButtonScriptQuad>();
                    WarningBehind wb = bsq.GetComponent<WarningBehind>();
                    Vector2 newPosition = bsq.position;
                    if (!GameRulesManager.Instance.rules.isGameEnded() && GameRulesManager.Instance.rules.isGameStart())
                    {
                        if (Vector3.Angle(direccio, transform.forward) > 90)
                        {
                            if (Vector3.Distance(posTarget, posActualCamera) < distanceWarning)
                            {
                                wb.activationBSQs(false);

                                Vector3 localPosition = this.transform.InverseTransformPoint(posTarget);
                                float sumar = 0f;
                                // Bar x runs from 0 at the left side to 0.5 directly behind and on
                                // to 1 at the right. An angle of 135 gives 0.25 on the left and
                                // 0.75 on the right, and 180 gives 0.5 from either side.
                                if (localPosition.x > 0)
                                {
                                    sumar = 0.5f;
                                }
                                else
                                {
                                    sumar = 0.0f;
                                }

                                if (sumar == 0.0f)
                                {
                                    newPosition.x = sumar + (Vector3.Angle(direccio, transform.forward) - 90) / 90 * 0.5f;
                                }
                                else
                                {
                                    newPosition.x = sumar + (1 - (Vector3.Angle(direccio, transform.forward) - 90) / 90) * 0.5f;
                                }
                                // Eases the bar toward its slot using unscaled time, so it keeps
                                // moving whatever Time.timeScale is.
                                bsq.position = Vector2.Lerp(warningsBehind[i].GetComponent<ButtonScriptQuad>().position, newPosition, Time.unscaledDeltaTime * 10);

                                // With the defaults of 60, 1 and 1.5, a racer 30 away gives (1 -
                                // 0.5) × 1 + 1.5 = 2.0.
                                bsq.scaleFactor = (1 - Vector3.Distance(posTarget, posActualCamera) / distanceWarning) * factorEscaladoWarning + minSizeWarning;
                            }
                            else
                            {
                                wb.activationBSQs(true);
                            }
                        }
                        else
                        {
                            wb.activationBSQs(true);
                        }
                    }
                    else
                    {
                        wb.activationBSQs(true);
                    }
                    // Counts only AI racers, matching the bars that Start created.
                    i++;
                }
            }
            //YourGhost warnings update
            // Ghost bars follow the AI racers' bars, so i keeps counting from there.
            foreach(GameObject ghost in targetsWarningBehind)
            {
                GameObject racer = ghost;
                Vector3 posTarget = racer.transform.position;
                Vector3 direccio = racer.transform.position - posActualCamera;

                ButtonScriptQuad bsq = warningsBehind[i].GetComponent<ButtonScriptQuad>();
                WarningBehind wb = bsq.GetComponent<WarningBehind>();
                Vector2 newPosition = bsq.position;
                //YourGhost comprobation to update activation bsqs
                if (!GameRulesManager.Instance.rules.isGameEnded() && GameRulesManager.Instance.rules.isGameStart())
                {
                    bool renderWarning = true;
                    // An object with RigidAnimationLauncher gets no placed bar when it is not
                    // rendered or its online ghost is not unlocked; an object without that
                    // component is always eligible.
                    if (ghost.GetComponent<RigidAnimationLauncher>() != null)
                    {
                        if (ghost.GetComponent<RigidAnimationLauncher>().bRenderGhost == false || !ghost.GetComponent<RigidAnimationLauncher>().getOnlineUnlockedGhost())
                        {
                            renderWarning = false;
                        }
                    }
                    if (!renderWarning)
                    {
                        wb.activationBSQs(true);
                    }
                    else if (Vector3.Angle(direccio, transform.forward) > 90)
                    {
                        if (Vector3.Distance(posTarget, posActualCamera) < distanceWarning)
                        {
                            wb.activationBSQs(false);

                            // Same placement and sizing as for the AI racers' bars.
                            Vector3 localPosition = this.transform.InverseTransformPoint(posTarget);
                            float sumar = 0f;
                            if (localPosition.x > 0)
                            {
                                sumar = 0.5f;
                            }
                            else
                            {
                                sumar = 0.0f;
                            }

                            if (sumar == 0.0f)
                            {
                                newPosition.x = sumar + (Vector3.Angle(direccio, transform.forward) - 90) / 90 * 0.5f;
                            }
                            else
                            {
                                newPosition.x = sumar + (1 - (Vector3.Angle(direccio, transform.forward) - 90) / 90) * 0.5f;
                            }
                            bsq.position = Vector2.Lerp(warningsBehind[i].GetComponent<ButtonScriptQuad>().position, newPosition, Time.unscaledDeltaTime * 10);

                            bsq.scaleFactor = (1 - Vector3.Distance(posTarget, posActualCamera) / distanceWarning) * factorEscaladoWarning + minSizeWarning;
                        }
                        else
                        {
                            wb.activationBSQs(true);
                        }
                    }
                    else
                    {
                        wb.activationBSQs(true);
                    }
                }
                else
                {
                    wb.activationBSQs(true);
                }
                i++;
            }
        }
        
    }
}
