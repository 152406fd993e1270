/*
 * Turns device input into driving commands on a sibling CarSimpleController every physics step, or
 * relays IAController values when csc.ia is true. FixedUpdate fetches csc if it is missing and
 * calls updateControl. updateControl zeroes both air rotations, checks respawn buttons, then
 * branches on csc.controlType: Pad reads one of four numbered axis sets, Accelerometer uses tilt
 * and on-screen buttons, and Joystick hands off to a per-platform pad helper. Update runs each
 * rendered frame, caching the first joystick name (which picks the Android helper) and checking
 * the back buttons. The inputV_A and inputH_A fields keep their values between steps, and the
 * steering ramps start from them.
 */
using UnityEngine;

public class UpdateControlInput : MonoBehaviour
{
	/// <summary>
	/// Fetched from the same GameObject on the first FixedUpdate if left unassigned; every input
	/// path reads from and writes to it.
	/// </summary>
	public CarSimpleController csc;
	/// <summary>
	/// Reassigned with GetComponent on every step that takes the csc.ia branch, so any value set
	/// beforehand is replaced there.
	/// </summary>
	public IAController iac;
    /// <summary>
    /// Last value passed to csc.setV_A; it is not reset between steps.
    /// </summary>
    public float inputV_A;
    /// <summary>
    /// Last value passed to csc.setH_A; the steering ramps use it as their starting point, so it
    /// must persist between steps.
    /// </summary>
    public float inputH_A;

    /// <summary>
    /// Name of the first connected joystick, refreshed in Update; updateControl compares it with a
    /// fixed string to pick the Android respawn button and pad helper.
    /// </summary>
    public string GamepadName;
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Runs once per physics step, so Time.deltaTime read inside updateControl and the helpers is
	/// the fixed step length.
	/// </summary>
	void FixedUpdate ()
    {
		if(csc == null)
		{
			csc = this.GetComponent<CarSimpleController>();
		}

		updateControl();
	}

    void Update()
    {
        // When no joystick is listed, GamepadName keeps its previous value instead of being
        // cleared.
        if(Input.GetJoystickNames().Length > 0)
        {
            GamepadName = Input.GetJoystickNames()[0];

        }

        // Back-button checks run once per rendered frame, separately from the physics-step driving
        // input.
        UpdatePauseControl();
    }

    /// <summary>
    /// Acts only when csc exists and csc.ia is false. Windows reacts to StartJoy in any control
    /// type; Android and iOS react only when controlType is Joystick. Each match calls
    /// SceneManager.Instance.backSceneFunction.
    /// </summary>
    void UpdatePauseControl()
    {
        if(csc != null && csc.ia == false)
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Input.GetButtonDown("StartJoy"))
                {
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                    SceneManager.Instance.backSceneFunction();
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (csc.controlType == ControlType.Joystick)
                {
                    if (Input.GetButtonDown("AND-MCCTRL-A"))
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                        SceneManager.Instance.backSceneFunction();
                    }
                    else if (Input.GetButtonDown("AND-XIAOMI-A"))
                    {
                        SceneManager.Instance.backSceneFunction();
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (csc.controlType == ControlType.Joystick)
                {
                    if (Input.GetButtonDown("mfiA"))
                    {
                        SceneManager.Instance.backSceneFunction();
                    }
                }
            }
        }
    }

	/// <summary>
	/// Order matters here. Both air rotations are zeroed first, so a rotation input released this
	/// step does not carry over. The control branch then writes V_A, H_A and the rotations. The air
	/// timers run last, so they compare this step's rotations with the ones saved at the end of the
	/// previous call.
	/// </summary>
	void updateControl()
	{
		csc.setAirRotation(0);
		csc.setAirRotation2(0);

		// Player path: respawn buttons, then the controlType branch, then turn-over and
		// auto-respawn timing; the else branch drives from IAController instead.
		if(csc.ia == false) 
		{
		    //Reset Car
		    if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		    {
		      if (Input.GetButtonDown("YJoy1"))
		      {
		        csc.respawn();
		      }
		    }
		    else if (Application.platform == RuntimePlatform.Android)
		    {
		      // The Android respawn button depends on GamepadName as cached by Update; any other
		      // name, including an empty one, falls back to the MCCTRL button.
		      if (GamepadName == "小米蓝牙手柄")
		      {
		        if (Input.GetButtonDown("AND-XIAOMI-Y"))
		        {
		          csc.respawn();
		        }
		      }
		      else
		      {
                if (Input.GetButtonDown("AND-MCCTRL-Y"))
		        {
		          csc.respawn();
		        }
		      }
		    }
		    else if (Application.platform == RuntimePlatform.IPhonePlayer)
		    {
				if (Input.GetButtonDown("mfiY"))
		        {
		          csc.respawn();
		        }
		    }

			if(csc.controlType == ControlType.Pad)
			{
				// racerID + 1 picks the axis set: racerID 0 reads the unsuffixed names, and
				// racerID 3 reads the names ending in 4. Any other ID matches no case and leaves
				// V_A and H_A untouched this step.
				int myID = this.GetComponent<CollisionTriggerControl>().racerID + 1;

				switch(myID)
				{
				case 1:
					// A non-zero gamepad axis wins over the keyboard-style Horizontal axis;
					// Trigger likewise wins over Vertical below.
					if(Input.GetAxis("HorizontalJoy") != 0)
					{
						inputH_A = Input.GetAxis("HorizontalJoy");
						csc.setH_A(inputH_A);
					}
					else
					{
						inputH_A = Input.GetAxis("Horizontal");
						csc.setH_A(inputH_A);
					}
					
					if(Input.GetAxis("Trigger") != 0)
					{
						inputV_A = Input.GetAxis("Trigger");
						// Only slot 1 applies AutoAcel. Any non-negative value becomes 1, so 0 or
						// 0.3 both give full drive, while -0.4 still passes through unchanged.
						if(inputV_A >= 0 && csc.AutoAcel)
						{
							inputV_A = 1.0f;
						}
						csc.setV_A(inputV_A);
					}
					else
					{
						inputV_A = Input.GetAxis("Vertical");
						if(inputV_A >= 0 && csc.AutoAcel)
						{
							inputV_A = 1.0f;
						}
						csc.setV_A(inputV_A);
					}
					
					// Pitch falls back in order: right stick vertical, then Vertical, then the V_A
					// just set. With neither stick moved, the rotation follows the acceleration
					// input.
					if(Input.GetAxis("VerticalJoyRight") != 0)
					{
						csc.setAirRotation(Input.GetAxis("VerticalJoyRight"));
					}
					else if(Input.GetAxis("Vertical") != 0)
					{
						csc.setAirRotation(Input.GetAxis("Vertical"));
					}
					else
					{
						csc.setAirRotation(csc.getV_A());
					}
					
					// AirRotation2 is written only while the right stick is off centre; otherwise
					// the zero set at the top of updateControl stands.
					if(Input.GetAxis("HorizontalJoyRight") != 0)
					{
						csc.setAirRotation2(Input.GetAxis("HorizontalJoyRight"));
					}
					
					// While LB is held, lookBack is set, but only after the game has started;
					// releasing LB clears it through the else branch below.
					if(Input.GetButton("LBJoy"))
					{
						CameraPlayer camJoy = Camera.main.GetComponent<CameraPlayer>();

						if(GameRulesManager.Instance.rules.isGameStart())
						{
							camJoy.lookBack = true;
						}


						if(Input.GetButtonUp("LBJoy"))
						{
							if(GameRulesManager.Instance.rules.isGameStart())
							{
								camJoy.lookBack = false;
							}
						}
					}
					else if(Input.GetButtonUp("LBJoy"))
					{
						CameraPlayer camJoy = Camera.main.GetComponent<CameraPlayer>();

						if(GameRulesManager.Instance.rules.isGameStart())
						{
							camJoy.lookBack = false;
						}
					}
					
					// Each press flips firstPerson, again only once the game has started.
					if(Input.GetButtonDown("RBJoy"))
					{
						CameraPlayer camJoy = Camera.main.GetComponent<CameraPlayer>();
						
						if(GameRulesManager.Instance.rules.isGameStart())
						{
							camJoy.firstPerson = !camJoy.firstPerson;
						}
					}
					
					break;
				// Slots 2 to 4 repeat slot 1 with suffixed axis names, but they neither apply
				// AutoAcel nor read the LB and RB camera buttons.
				case 2:
					if(Input.GetAxis("HorizontalJoy2") != 0)
					{
						inputH_A = Input.GetAxis("HorizontalJoy2");
						csc.setH_A(inputH_A);
					}
					else
					{
						inputH_A = Input.GetAxis("Horizontal2");
						csc.setH_A(inputH_A);
					}
					
					if(Input.GetAxis("Trigger2") != 0)
					{
						inputV_A = Input.GetAxis("Trigger2");
						csc.setV_A(inputV_A);
					}
					else
					{
						inputV_A = Input.GetAxis("Vertical2");
						csc.setV_A(inputV_A);
					}
					
					if(Input.GetAxis("VerticalJoyRight2") != 0)
					{
						csc.setAirRotation(Input.GetAxis("VerticalJoyRight2"));
					}
					else if(Input.GetAxis("Vertical2") != 0)
					{
						csc.setAirRotation(Input.GetAxis("Vertical2"));
					}
					else
					{
						csc.setAirRotation(csc.getV_A());
					}
					
					if(Input.GetAxis("HorizontalJoyRight2") != 0)
					{
						csc.setAirRotation2(Input.GetAxis("HorizontalJoyRight2"));
					}
					break;
				case 3:
					if(Input.GetAxis("HorizontalJoy3") != 0)
					{
						inputH_A = Input.GetAxis("HorizontalJoy3");
						csc.setH_A(inputH_A);
					}
					else
					{
						inputH_A = Input.GetAxis("Horizontal3");
						csc.setH_A(inputH_A);
					}
					
					if(Input.GetAxis("Trigger3") != 0)
					{
						inputV_A = Input.GetAxis("Trigger3");
						csc.setV_A(inputV_A);
					}
					else
					{
						inputV_A = Input.GetAxis("Vertical3");
						csc.setV_A(inputV_A);
					}
					
					if(Input.GetAxis("VerticalJoyRight3") != 0)
					{
						csc.setAirRotation(Input.GetAxis("VerticalJoyRight3"));
					}
					else if(Input.GetAxis("Vertical3") != 0)
					{
						csc.setAirRotation(Input.GetAxis("Vertical3"));
					}
					else
					{
						csc.setAirRotation(csc.getV_A());
					}
					
					if(Input.GetAxis("HorizontalJoyRight3") != 0)
					{
						csc.setAirRotation2(Input.GetAxis("HorizontalJoyRight3"));
					}
					break;
				case 4:
					if(Input.GetAxis("HorizontalJoy4") != 0)
					{
						inputH_A = Input.GetAxis("HorizontalJoy4");
						csc.setH_A(inputH_A);
					}
					else
					{
						inputH_A = Input.GetAxis("Horizontal4");
						csc.setH_A(inputH_A);
					}
					
					if(Input.GetAxis("Trigger4") != 0)
					{
						inputV_A = Input.GetAxis("Trigger4");
						csc.setV_A(inputV_A);
					}
					else
					{
						inputV_A = Input.GetAxis("Vertical4");
						csc.setV_A(inputV_A);
					}
					
					if(Input.GetAxis("VerticalJoyRight4") != 0)
					{
						csc.setAirRotation(Input.GetAxis("VerticalJoyRight4"));
					}
					else if(Input.GetAxis("Vertical4") != 0)
					{
						csc.setAirRotation(Input.GetAxis("Vertical4"));
					}
					else
					{
						csc.setAirRotation(csc.getV_A());
					}
					
					if(Input.GetAxis("HorizontalJoyRight4") != 0)
					{
						csc.setAirRotation2(Input.GetAxis("HorizontalJoyRight4"));
					}                                       
					break;
				}
				
			}
			else if(csc.controlType == ControlType.Accelerometer)
			{
				// Tilt mode uses a fixed 0.1 dead zone and takes sensibilityAccel2 as the tilt
				// range that maps to full steering; both are written onto csc every step.
				Vector2 inputAcceleration = ScreenOrientationVariableParametersManager.Instance.accelerometer;

				csc.accelerometerDeadZone = 0.1f;
				csc.accelerometerValueToGetMax = ScreenOrientationVariableParametersManager.Instance.sensibilityAccel2;

				// V_A is zeroed, then rebuilt from the on-screen buttons. Accelerate or AutoAcel
				// gives 1, and brake is checked afterwards, so brake wins with -1.
				inputV_A = 0.0f;
				csc.setV_A(inputV_A);

				if(csc.acelerateButton || csc.AutoAcel)
		       {
		         inputV_A = 1;
		       }

		       if(csc.brakeButton)
		       {
		         inputV_A = -1;
		       }
				
				csc.setV_A(inputV_A);
				
		       float inputFloat = 0.0f;
				
				//Reset default angle = default horizontal position limits
		       if (inputAcceleration.x < -csc.accelerometerDeadZone)
		       {
		         // Subtracting the dead zone makes steering start from 0 at its edge. With x 0.4,
		         // dead zone 0.1 and a range of 0.5: (0.4 - 0.1) / 0.5 = 0.6. An x of 0.05 stays
		         // 0.
		         inputFloat = (inputAcceleration.x + csc.accelerometerDeadZone) /
		                      csc.accelerometerValueToGetMax;
		       }
		       else if (inputAcceleration.x > csc.accelerometerDeadZone)
		       {
		         inputFloat =( inputAcceleration.x - csc.accelerometerDeadZone)/ 
		                     csc.accelerometerValueToGetMax;
		       }
				
		       //Output value limits
				if(inputFloat > 1.0f)
				{
					// The result is clamped to [-1, 1], so tilts past dead zone plus range
					// saturate.
					inputFloat = 1.0f;
				}
				
				if(inputFloat < -1.0f)
				{
					inputFloat = -1.0f;
				}

				inputH_A = inputFloat;
				csc.setH_A(inputH_A);

				// On-screen left gives AirRotation2 +1 and right gives -1; left is checked first,
				// and neither pressed gives 0.
				if(csc.leftButton)
		       {
		         csc.setAirRotation2(1.0f);
		       }
		       else if(csc.rightButton)
		       {
		         csc.setAirRotation2(-1.0f);
		       }
		       else
		       {
		         csc.setAirRotation2(0.0f);
		       }
				
				// In tilt mode, pitch always mirrors V_A.
				csc.setAirRotation(csc.getV_A());
			}
			
			else if(csc.controlType == ControlType.Joystick)
			{
				// Joystick mode has helpers only for Android and iOS. On any other platform
				// nothing in this branch calls setV_A or setH_A this step.
				if (Application.platform == RuntimePlatform.Android)
		          {
		            if (GamepadName == "小米蓝牙手柄")
		            {
		              UpdateAndroidXiaomiPad();
		            }
		            else
		            {
		              UpdateAndroidPad();
		            }
		          }
		          else if (Application.platform == RuntimePlatform.IPhonePlayer)
		          {
		            UpdateIOSPad();
		          }
			}
			// timeTurned adds up seconds while csc.isTurnedDown() is true and drops to 0 on the
			// first step it is false.
			if(csc.isTurnedDown())
			{
				csc.timeTurned += Time.deltaTime;
			}
			else
			{
				csc.timeTurned = 0;
			}

            // The R key, or timeAutoRespawn above 6, triggers a respawn, after which
            // timeAutoRespawn is zeroed here.
            if (Input.GetKeyDown(KeyCode.R) || csc.timeAutoRespawn > 6)
            {
                csc.respawn();
                csc.timeAutoRespawn = 0;
            }
		}
        else
        {
            // Read before the IAController values; a value above 6 triggers a respawn at the end
            // of this branch.
            float timeToCheck = this.GetComponent<CollisionTriggerControl>().getTimeToNextCheck();
            float inputFloat = 0;

			iac = this.GetComponent<IAController>();

			inputV_A = 0;
			inputFloat = 0;

			//Actualizar Traccion
			inputV_A = iac.getVval();
			// getVval goes straight into V_A. getHval is a target that H_A moves toward over
			// several steps rather than jumping to.
			inputFloat = iac.getHval();
				
			csc.setV_A(inputV_A);
				
			//Actualizar Novedades en el aire
			if(csc.isGrounded() == false)
			{
				// Only while airborne does IAController set AirRotation2, with pitch mirroring
				// V_A; on the ground both keep the zeros set at the top.
				csc.setAirRotation2(iac.getAirRotation2());
				csc.setAirRotation(csc.getV_A());
			}

			// A target more than 1 away from the current H_A counts as a reversal. For example,
			// target 1 with H_A -0.5 leaves a gap of 1.5, so inputH_A becomes 0 and H_A restarts
			// from centre.
			if(Mathf.Abs(inputFloat - csc.getH_A()) > 1.0f)
			{
				inputH_A = 0;
			}

			// Without a reversal, this reapplies the inputH_A left over from the previous step.
			csc.setH_A(inputH_A);
			if(csc.getH_A() != inputFloat)
			{
				// Moves H_A by target * dt * 7. With target 1, H_A 0.2 and dt 0.02, it becomes
				// 0.34. With target 0 nothing is added, and the next line pulls H_A toward zero by
				// 7 * dt instead.
				inputH_A = Mathf.Clamp(csc.getH_A() + inputFloat * Time.deltaTime * 7, -1, 1);
				csc.setH_A(inputH_A);
				if(inputFloat == 0)
				{
					inputH_A = Mathf.Clamp(csc.getH_A() + Mathf.Sign(csc.getH_A()) * -1.0f * Time.deltaTime * 7.0f, -1, 1);
					csc.setH_A(inputH_A);
				}
				// Values within 0.01 of zero snap to exactly 0.
				inputH_A = Mathf.Abs(csc.getH_A()) <= 0.01f ? 0 : csc.getH_A();
				csc.setH_A(inputH_A);
			}

            // Respawns when timeToCheck or timeAutoRespawn exceeds 6, and zeroes timeAutoRespawn.
            if (timeToCheck > 6 || csc.timeAutoRespawn > 6)
            {
                timeToCheck = 0;
                csc.timeAutoRespawn = 0;
                csc.respawn();
            }
        }

        // Airborne timers: a sign change in a rotation since the previous step restarts its timer.
        // Mathf.Sign(0) returns 1, so going from 0 to negative restarts the timer, but 0 to
        // positive does not.
        if(csc.isGrounded() == false)
        {
            if (Mathf.Sign(csc.getAirRotation()) != Mathf.Sign(csc.lastAirRotation))
            {
                csc.TimerRotationAir1 = 0;
            }

            if (Mathf.Sign(csc.getAirRotation2()) != Mathf.Sign(csc.lastAirRotation2))
            {
                csc.TimerRotationAir2 = 0;
            }

            if (csc.getAirRotation() != 0)
            {
                // Eases toward 1 by a fraction dt of the remaining gap. From 0 with dt 0.02 it
                // reads 0.02, then 0.0396. The AirRotation2 timer below uses 3 * dt and rises
                // about three times faster.
                csc.TimerRotationAir1 = Mathf.Lerp(csc.TimerRotationAir1, 1.0f, Time.deltaTime);
            }
            else 
            {
                csc.TimerRotationAir1 = 0;
            }

            if (csc.getAirRotation2() != 0)
            {
                csc.TimerRotationAir2 = Mathf.Lerp(csc.TimerRotationAir2, 1.0f, Time.deltaTime * 3);
            }
            else 
            {
                csc.TimerRotationAir2 = 0;
            }
        }
        else
        {
            // On the ground both timers are held at 0.
            csc.TimerRotationAir1 = 0;
            csc.TimerRotationAir2 = 0;
        }
        // Saved for the sign comparison on the next airborne step.
        csc.lastAirRotation = csc.getAirRotation();
        csc.lastAirRotation2 = csc.getAirRotation2();
	}

	/// <summary>
	/// Joystick mode on Android when GamepadName does not match the fixed string. Sets V_A from
	/// on-screen buttons or triggers, handles the camera buttons, ramps H_A toward -1, 0 or 1, and
	/// sets both air rotations from the right stick, with tilt as the fallback for AirRotation2.
	/// </summary>
	void UpdateAndroidPad()
    {
        Vector2 inputAcceleration = ScreenOrientationVariableParametersManager.Instance.accelerometer;
        // Uses a 0.17 dead zone and sensibilityAccel, unlike tilt mode's 0.1 and
        // sensibilityAccel2; here tilt only feeds AirRotation2.
        csc.accelerometerDeadZone = 0.17f;
        csc.accelerometerValueToGetMax = ScreenOrientationVariableParametersManager.Instance.sensibilityAccel;

        int calculatedDirection = 0;
        // Brake is checked first, so it beats accelerate and AutoAcel; triggers are read only when
        // neither applies.
        if (csc.brakeButton)
        {
            inputV_A = -1;
        }
        else if (csc.acelerateButton || csc.AutoAcel)
        {
            inputV_A = 1;
        }
        else
        {
            if (Input.GetAxis("AND-MCCTRL-TriggerR") != 0 || Input.GetAxis("AND-MCCTRL-TriggerL") != 0)
            {
                // Right trigger minus left: R 0.8 and L 0.3 give 0.5, and equal pulls cancel to 0.
                inputV_A = Input.GetAxis("AND-MCCTRL-TriggerR") - Input.GetAxis("AND-MCCTRL-TriggerL");
            }
            else
            {
                inputV_A = 0;
            }
        }


        // Same camera handling as pad slot 1: holding L1 looks back, and R1 toggles first person,
        // both only once the game has started.
        if (Input.GetButton("AND-MCCTRL-L1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.lookBack = true;
            }


            if (Input.GetButtonUp("AND-MCCTRL-L1"))
            {
                if (GameRulesManager.Instance.rules.isGameStart())
                {
                    camMCCTRL.lookBack = false;
                }
            }
        }
        else if (Input.GetButtonUp("AND-MCCTRL-L1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.lookBack = false;
            }
        }

        if (Input.GetButtonDown("AND-MCCTRL-R1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.firstPerson = !camMCCTRL.firstPerson;
            }
        }

		csc.setV_A(inputV_A);

        // Direction is reduced to -1, 0 or 1, and on-screen buttons take priority over the stick.
        // When the stick is used, its raw value is also stored in inputH_A, so H_A starts from the
        // stick position before ramping.
        if (csc.leftButton)
        {
            calculatedDirection = -1;
        }
        else if (csc.rightButton)
        {
            calculatedDirection = 1;
        }
        else if (Input.GetAxis("AND-MCCTRL-HorizontalJoyLeft") != 0)
        {
            inputH_A = Input.GetAxis("AND-MCCTRL-HorizontalJoyLeft");
            calculatedDirection = 1 * (int)(Mathf.Sign(inputH_A));
        }
        else
        {
            calculatedDirection = 0;
        }

        // Same reversal check as the IAController path: a gap over 1 resets H_A to 0 first.
        if (Mathf.Abs(calculatedDirection - csc.getH_A()) > 1.0f)
        {
            inputH_A = 0;
        }

        csc.setH_A(inputH_A);
        if (csc.getH_A() != calculatedDirection)
        {
            // Ramps at 5 per second toward the direction, so with dt 0.02 going from 0 to 1 takes
            // 10 steps. With direction 0, the next line pulls H_A toward zero at 4 per second; for
            // example, 0.5 becomes 0.42.
            inputH_A = Mathf.Clamp(csc.getH_A() + calculatedDirection * Time.deltaTime * 5, -1, 1);
            csc.setH_A(inputH_A);
            if (calculatedDirection == 0)
            {
                inputH_A = Mathf.Clamp(csc.getH_A() + Mathf.Sign(csc.getH_A()) * -1.0f * Time.deltaTime * 4.0f, -1, 1);
                csc.setH_A(inputH_A);
            }
            inputH_A = Mathf.Abs(csc.getH_A()) <= 0.01f ? 0 : csc.getH_A();
            csc.setH_A(inputH_A);
        }

        float calculatedTraction = 0.0f;

        // Tilt past the 0.17 dead zone is scaled by sensibilityAccel: with x 0.47 and a value of
        // 0.6, (0.47 - 0.17) / 0.6 = 0.5, then clamped to [-1, 1] below.
        if (inputAcceleration.x < -csc.accelerometerDeadZone)
        {
            calculatedTraction = (inputAcceleration.x + csc.accelerometerDeadZone) /
                                csc.accelerometerValueToGetMax;
        }
        else if (inputAcceleration.x > csc.accelerometerDeadZone)
        {
            calculatedTraction = (inputAcceleration.x - csc.accelerometerDeadZone) /
                                csc.accelerometerValueToGetMax;
        }

        if (calculatedTraction > 1.0f)
        {
            calculatedTraction = 1.0f;
        }
		
        if (calculatedTraction < -1.0f)
        {
            calculatedTraction = -1.0f;
        }

        // The right stick wins; otherwise AirRotation2 takes the negated tilt, so the 0.5 above
        // becomes -0.5.
        if (Input.GetAxis("AND-MCCTRL-HorizontalJoyRight") != 0)
        {
            csc.setAirRotation2(Input.GetAxis("AND-MCCTRL-HorizontalJoyRight"));
        }
        else
        {
            csc.setAirRotation2(-calculatedTraction);
        }

        // Pitch comes from the right stick's vertical axis, or else mirrors V_A.
        if (Input.GetAxis("AND-MCCTRL-VerticalJoyRight") != 0)
        {
            csc.setAirRotation(Input.GetAxis("AND-MCCTRL-VerticalJoyRight"));
        }
        else
        {
            csc.setAirRotation(csc.getV_A());
        }
    }

    /// <summary>
    /// Same steps as the Android helper above, using the other Android axis and button names, plus
    /// a BACK button. updateControl picks it when GamepadName equals the fixed string.
    /// </summary>
    void UpdateAndroidXiaomiPad()
    {
        Vector2 inputAcceleration = ScreenOrientationVariableParametersManager.Instance.accelerometer;
        csc.accelerometerDeadZone = 0.17f;
        csc.accelerometerValueToGetMax = ScreenOrientationVariableParametersManager.Instance.sensibilityAccel;

        int calculatedDirection = 0;
        if (csc.brakeButton)
        {
            inputV_A = -1;
        }
        else if (csc.acelerateButton || csc.AutoAcel)
        {
            inputV_A = 1;
        }
        else
        {
            if (Input.GetAxis("AND-XIAOMI-TriggerR") != 0 || Input.GetAxis("AND-XIAOMI-TriggerL") != 0)
            {
                inputV_A = Input.GetAxis("AND-XIAOMI-TriggerR") - Input.GetAxis("AND-XIAOMI-TriggerL");
            }
            else
            {
                inputV_A = 0;
            }
        }

        // This pad's BACK button calls backSceneFunction from the physics step, alongside the
        // A-button check in UpdatePauseControl.
        if (Input.GetButtonDown("AND-XIAOMI-BACK"))
        {
            SceneManager.Instance.backSceneFunction();
        }

        if (Input.GetButton("AND-XIAOMI-L1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.lookBack = true;
            }


            if (Input.GetButtonUp("AND-XIAOMI-L1"))
            {
                if (GameRulesManager.Instance.rules.isGameStart())
                {
                    camMCCTRL.lookBack = false;
                }
            }
        }
        else if (Input.GetButtonUp("AND-XIAOMI-L1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.lookBack = false;
            }
        }

        if (Input.GetButtonDown("AND-XIAOMI-R1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.firstPerson = !camMCCTRL.firstPerson;
            }
        }

		csc.setV_A(inputV_A);

        if (csc.leftButton)
        {
            calculatedDirection = -1;
        }
        else if (csc.rightButton)
        {
            calculatedDirection = 1;
        }
        else if (Input.GetAxis("AND-XIAOMI-HorizontalJoyLeft") != 0)
        {
            inputH_A = Input.GetAxis("AND-XIAOMI-HorizontalJoyLeft");
            calculatedDirection = 1 * (int)(Mathf.Sign(inputH_A));
        }
        else
        {
            calculatedDirection = 0;
        }

        if (Mathf.Abs(calculatedDirection - csc.getH_A()) > 1.0f)
        {
            inputH_A = 0;
        }

        csc.setH_A(inputH_A);
        if (csc.getH_A() != calculatedDirection)
        {
            inputH_A = Mathf.Clamp(csc.getH_A() + calculatedDirection * Time.deltaTime * 5, -1, 1);
            csc.setH_A(inputH_A);
            if (calculatedDirection == 0)
            {
                inputH_A = Mathf.Clamp(csc.getH_A() + Mathf.Sign(csc.getH_A()) * -1.0f * Time.deltaTime * 4.0f, -1, 1);
                csc.setH_A(inputH_A);
            }
            inputH_A = Mathf.Abs(csc.getH_A()) <= 0.01f ? 0 : csc.getH_A();
            csc.setH_A(inputH_A);
        }

        float calculatedTraction = 0.0f;

        if (inputAcceleration.x < -csc.accelerometerDeadZone)
        {
            calculatedTraction = (inputAcceleration.x + csc.accelerometerDeadZone) /
                                csc.accelerometerValueToGetMax;
        }
        else if (inputAcceleration.x > csc.accelerometerDeadZone)
        {
            calculatedTraction = (inputAcceleration.x - csc.accelerometerDeadZone) /
                                csc.accelerometerValueToGetMax;
        }

        if (calculatedTraction > 1.0f)
        {
            calculatedTraction = 1.0f;
        }

        if (calculatedTraction < -1.0f)
        {
            calculatedTraction = -1.0f;
        }

        if (Input.GetAxis("AND-XIAOMI-HorizontalJoyRight") != 0)
        {
            csc.setAirRotation2(Input.GetAxis("AND-XIAOMI-HorizontalJoyRight"));
        }
        else
        {
            csc.setAirRotation2(-calculatedTraction);
        }

        if (Input.GetAxis("AND-XIAOMI-VerticalJoyRight") != 0)
        {
            csc.setAirRotation(Input.GetAxis("AND-XIAOMI-VerticalJoyRight"));
        }
        else
        {
            csc.setAirRotation(csc.getV_A());
        }
    }

    /// <summary>
    /// Joystick mode on iOS: same flow as the Android helpers, except the triggers are read as
    /// buttons.
    /// </summary>
    void UpdateIOSPad()
    {
        Vector2 inputAcceleration = ScreenOrientationVariableParametersManager.Instance.accelerometer;
        csc.accelerometerDeadZone = 0.17f;
        csc.accelerometerValueToGetMax = ScreenOrientationVariableParametersManager.Instance.sensibilityAccel;
		int calculatedDirection = 0;
        if (csc.brakeButton)
        {
            inputV_A = -1;
        }
        else if (csc.acelerateButton || csc.AutoAcel)
        {
            inputV_A = 1;
        }
        else
        {
            // Digital triggers: right alone gives 1, left alone gives -1, and both together give
            // 0.
            if (Input.GetButton("mfiTriggerR") || Input.GetButton("mfiTriggerL"))
            {
				if (Input.GetButton("mfiTriggerR") && Input.GetButton("mfiTriggerL"))
                {
                    inputV_A = 0;
                }
                else if (Input.GetButton("mfiTriggerR"))
                {
                    inputV_A = 1;
                }
                else if (Input.GetButton("mfiTriggerL"))
                {
                    inputV_A = -1;
                }
                else
                {
                    inputV_A = 0;
                }
            }
            else
            {
                inputV_A = 0;
            }
        }

        if (Input.GetButton("mfiL1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.lookBack = true;
            }


            if (Input.GetButtonUp("mfiL1"))
            {
                if (GameRulesManager.Instance.rules.isGameStart())
                {
                    camMCCTRL.lookBack = false;
                }
            }
        }
        else if (Input.GetButtonUp("mfiL1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.lookBack = false;
            }
        }

        if (Input.GetButtonDown("mfiR1"))
        {
            CameraPlayer camMCCTRL = Camera.main.GetComponent<CameraPlayer>();

            if (GameRulesManager.Instance.rules.isGameStart())
            {
                camMCCTRL.firstPerson = !camMCCTRL.firstPerson;
            }
        }

		csc.setV_A(inputV_A);

        if (csc.leftButton)
        {
            calculatedDirection = -1;
        }
        else if (csc.rightButton)
        {
            calculatedDirection = 1;
        }
        else if (Input.GetAxis("mfiHorizontalJoy") != 0)
        {
            inputH_A = Input.GetAxis("mfiHorizontalJoy");
            calculatedDirection = 1 * (int)(Mathf.Sign(inputH_A));
        }
        else
        {
            calculatedDirection = 0;
        }

        if (Mathf.Abs(calculatedDirection - csc.getH_A()) > 1.0f)
        {
            inputH_A = 0;
        }

        csc.setH_A(inputH_A);
        if (csc.getH_A() != calculatedDirection)
        {
            inputH_A = Mathf.Clamp(csc.getH_A() + calculatedDirection * Time.deltaTime * 5, -1, 1);
            csc.setH_A(inputH_A);
            if (calculatedDirection == 0)
            {
                inputH_A = Mathf.Clamp(csc.getH_A() + Mathf.Sign(csc.getH_A()) * -1.0f * Time.deltaTime * 4.0f, -1, 1);
                csc.setH_A(inputH_A);
            }
            inputH_A = Mathf.Abs(csc.getH_A()) <= 0.01f ? 0 : csc.getH_A();
            csc.setH_A(inputH_A);
        }

        float calculatedTraction = 0.0f;

        if (inputAcceleration.x < -csc.accelerometerDeadZone)
        {
            calculatedTraction = (inputAcceleration.x + csc.accelerometerDeadZone) /
                                csc.accelerometerValueToGetMax;
        }
        else if (inputAcceleration.x > csc.accelerometerDeadZone)
        {
            calculatedTraction = (inputAcceleration.x - csc.accelerometerDeadZone) /
                                csc.accelerometerValueToGetMax;
        }

        if (calculatedTraction > 1.0f)
        {
            calculatedTraction = 1.0f;
        }

        if (calculatedTraction < -1.0f)
        {
            calculatedTraction = -1.0f;
        }

        // Right-stick and tilt fallbacks for the air rotations work as in the Android helpers.
        if (Input.GetAxis("mfiHorizontalJoyRight") != 0)
        {
            csc.setAirRotation2(Input.GetAxis("mfiHorizontalJoyRight"));
        }
        else
        {
            csc.setAirRotation2(-calculatedTraction);
        }

        if (Input.GetAxis("mfiVerticalJoyRight") != 0)
        {
            csc.setAirRotation(Input.GetAxis("mfiVerticalJoyRight"));
        }
        else
        {
            csc.setAirRotation(csc.getV_A());
        }
    }
}
