/*
 * Drives a ship's engine and effect audio from its Rigidbody speed and CarSimpleController state.
 * Start loads the clips from AudioManager; StartEngine must run before the speed-based sounds
 * react, because until then RPM stays 0. Each Update crossfades the accelerate and decelerate
 * loops on throttle and sets pitch and volume from RPM/RPMLimit. It then scales the volumes by an
 * end-of-race factor and pauses the sources while FX volume is muted. Effect sources are driven
 * only for the player or with bActivateAllSounds, and for AI ships StartEngine destroys them.
 * Other components trigger effects through playRoce, playPunishment and the similar public
 * methods.
 */
using System;
using System.Collections;
using UnityEngine;

public class EngineSound : MonoBehaviour
{
	private Rigidbody	rb;
	public	CollisionTriggerControl	ctc;

	private CarSimpleController	csc;
	private NaveStats ns;

	public AudioSource	turbo;
	public AudioSource	wind;
	public AudioSource	finalLoopAc;
	public AudioSource	finalLoopDec;
	public AudioSource	motorMax;
	public AudioSource	FXRoce;
	public AudioSource	FXPunishment;
	public AudioSource	FXSupersalida;
	public AudioSource	FXExtra;
	public AudioSource	ice;
	
	private float	vel;
	private float	maxVel;
	/// <summary>
	/// Set to 1 in Start and to the ship's maxSpeed in StartEngine; RPM is divided by it to get the
	/// ratio used for pitch and volume.
	/// </summary>
	public  float   RPMLimit = 3880;
	public	float	RPM;
	/// <summary>
	/// Target volume for whichever engine loop is active; UpdateVolume refreshes it every frame.
	/// </summary>
	private float	actualVol = 1;

	private float	imputForce;
	public float	ImputAc;
	public float	ImputDec;
	public float	pitchMin;
	public float	pitchMax;
	public float	volumeMin;
	public float	volumeMax;

	private float	maxWindVol = 0.5f;
	private float	maxTurboVol = 1.0f;

	public	bool	bWind;
	public	bool	bTurbo;
	public	bool	bMotorMax;

	public float	MotorMaxpitchMin;
	public float	MotorMaxpitchMax;

	public float	MotorMaxStartVol;
	public float	MotorMaxStart;
	public float	motorMaxMaxVol;
	public float	startWind;

	/// <summary>
	/// Threshold for tRandRoceC in playRoce. It starts at 100 and is re-rolled between 0.4 and 1.8
	/// when the timer reaches it or when stopRoce runs.
	/// </summary>
	private float randTRoze = 100;

	private bool	bAc;

	private bool	started = false;

	private bool	bActivateAllSounds = false;

	/// <summary>
	/// Taken once in Start from csc.ia; most effect sounds check it before playing.
	/// </summary>
	private bool	wasPlayer = false;

	//ICE
	private float	angleIce = 25;
	/// <summary>
	/// Angle between facing and velocity, capped at angleIce degrees and then divided by it, giving
	/// 0..1.
	/// </summary>
	private float	angleRelationIce;

	private float	volMinIce = 0.7f;
	private float	volMaxIce = 0.9f;

	private float	velRelationIce;

	private float	fadeIce = 4;

	private float	reccorridoIce = 1;

	private float	pitchIncrementVel = 0.5f;
	private float	pitchIncrementAngle = 0.7f;

	/// <summary>
	/// Moves toward 0.15 after the game ends and back toward 1 otherwise; updatePauseVol multiplies
	/// the volumes by it.
	/// </summary>
	private float   finishRaceVolFactor = 1.0f;

	float	tRandRoceC;

	bool	bRocePlaying;
	bool	bPunishmentPlaying;


	void	Start () {
		AudioManager	audioManager = AudioManager.Instance;

		RPMLimit = 1;
		actualVol = volumeMin;

		randTRoze = 100;

		csc = transform.parent.GetComponent<CarSimpleController> ();

		if (csc.ia == true)
		{
			wasPlayer = false;
		}
		else
		{
			wasPlayer = true;
		}

		// The clip lookup key is the parent name without its last 7 characters; a 12-character
		// name gives its first 5.
		audioManager.getEngineClips(transform.parent.name.Substring(0,transform.parent.name.Length-7) ,finalLoopAc, finalLoopDec, motorMax, wind, turbo, ice);
	}

	public void		StartEngine ()
	{
		started = true;

		rb = transform.parent.GetComponent<Rigidbody> ();
		ctc = transform.parent.GetComponent<CollisionTriggerControl> ();
		csc = transform.parent.GetComponent<CarSimpleController> ();
		ns = transform.parent.GetComponent<NaveStats>();

		// maxVel becomes RPMLimit, so full forward speed gives a ratio of 1.
		maxVel = ns.maxSpeed;
		vel = Mathf.Abs (transform.InverseTransformDirection (rb.velocity).z);
		
		RPMLimit = maxVel;
		
		// Player ships start FXRoce as a silent loop, so playRoce only has to raise its volume. AI
		// ships destroy every effect source here and keep only the two engine loops.
		if (csc.ia == false || bActivateAllSounds == true)
		{
			FXRoce.loop = true;
			FXRoce.volume = 0;
			FXRoce.Play();
		}
		else
		{
			Destroy(turbo);
			Destroy(wind);
			Destroy(motorMax);
			Destroy(FXRoce);
			Destroy(FXPunishment);
			Destroy(FXSupersalida);
			Destroy(FXExtra);
			Destroy(ice);
		}



	}

	void 	Update()
	{
		// Crossfade: the active loop rises toward actualVol at rate 10 while the other falls to 0
		// at rate 5, so a throttle change blends instead of cutting.
		if (bAc == true)
		{
			finalLoopAc.volume = Mathf.Lerp(finalLoopAc.volume, actualVol,Time.deltaTime*10);
			finalLoopDec.volume = Mathf.Lerp(finalLoopDec.volume, 0,Time.deltaTime*5);
		}
		else
		{
			finalLoopDec.volume = Mathf.Lerp(finalLoopDec.volume, actualVol,Time.deltaTime*10);
			finalLoopAc.volume = Mathf.Lerp(finalLoopAc.volume, 0,Time.deltaTime*5);
		}

		
		UpdateInputRPM ();


		UpdatePitch ();

		if(started == true)
		{
			// The turbo sound needs both a boost and forward throttle.
			bTurbo	=	csc.bInTurbo && bAc;
		}
		
		updateFX ();

		// For example, 10 degrees off with angleIce 25 gives 0.4; 25 degrees or more gives 1.
		angleRelationIce = Mathf.Clamp(Mathf.Abs(Vector3.Angle(csc.GetComponent<Rigidbody>().transform.forward, csc.GetComponent<Rigidbody>().velocity.normalized)),0,angleIce);
		angleRelationIce = angleRelationIce / angleIce;
		
		// Speed over maxSpeed times reccorridoIce; 30 of 60 gives 0.5, and the value goes above 1
		// past max speed.
		velRelationIce = Mathf.Abs (csc.GetComponent<Rigidbody>().velocity.magnitude) / (csc.maxSpeed*reccorridoIce);
		
		UpdateVolume();

		updatePauseVol ();
	}	

	private void UpdateInputRPM()
	{
		if(started == true)
		{
			if (csc.getV_A () > 0) // V_A
			{
				bAc = true;
			}
			else
			{
				bAc = false;
			}

			// Only the forward component in local space counts, so sliding sideways does not raise
			// RPM.
			vel = Mathf.Abs (transform.InverseTransformDirection (rb.velocity).z);

			RPM =vel;
		}
		else
		{
			bAc = false;
			RPM = 0;
		}

	}

	private void	UpdatePitch()
	{
		// Linear map; with pitchMin 0.5, pitchMax 1.5, RPM 30 and RPMLimit 60 the pitch is 1.0.
		float pitch = pitchMin + ((RPM / RPMLimit) * (pitchMax - pitchMin));
		finalLoopAc.pitch = pitch;
		finalLoopDec.pitch = finalLoopAc.pitch;

		if (wasPlayer == true || bActivateAllSounds == true)
		{
			if(bMotorMax == true)
			{
				if(RPM/RPMLimit >MotorMaxStart)
				{
					// Rescales the part above MotorMaxStart to 0..1; with start 0.8 and ratio 0.9
					// this gives 0.5, which is then placed between the two motorMax pitch bounds.
					pitch = (RPM/RPMLimit - MotorMaxStart) * (1/(1-MotorMaxStart));

					pitch *= (MotorMaxpitchMax-MotorMaxpitchMin);
					pitch += MotorMaxpitchMin;

					motorMax.pitch = pitch;
				}
				else
				{
					motorMax.pitch = MotorMaxpitchMin;
				}
			}

			if(csc.iceTag == true)
			{
				ice.pitch = Mathf.Lerp(ice.pitch,1+angleRelationIce*pitchIncrementAngle+(velRelationIce*pitchIncrementVel),Time.deltaTime*fadeIce);
			}
			else
			{
				// Off ice, the pitch falls linearly at fadeIce per second until it reaches 1.
				if(ice.pitch>1)
				{
					ice.pitch -= Time.deltaTime*fadeIce;
				}
			}


		}
	}

	private void	UpdateVolume()
	{
		// Same linear map as the pitch; the result becomes the crossfade target used in Update.
		float vol = volumeMin + ((RPM/RPMLimit)*(volumeMax - volumeMin));

		actualVol = vol;

		if (wasPlayer == true || bActivateAllSounds == true)
		{
			if(bMotorMax == true)
			{
				if(RPM/RPMLimit >MotorMaxStart)
				{
					vol = (RPM/RPMLimit - MotorMaxStart) * (1/(1-MotorMaxStart));
					vol *= (motorMaxMaxVol-MotorMaxStartVol);
					vol += MotorMaxStartVol;
					
				}
				else
				{
					vol = 0;
				}
				
				motorMax.volume = Mathf.Lerp (motorMax.volume, vol,  Time.deltaTime*5);
			}
			else
			{
				motorMax.volume = 0;
			}
			
			if(bTurbo == true)
			{
				fadeIn(turbo, maxTurboVol);
			}
			else
			{
				fadeOut(turbo, 0.0f);
			}
			
			if(bWind == true)
			{
				if(RPM/RPMLimit >startWind)
				{
					// Same rescale as motorMax; startWind 0.5 and ratio 0.75 give 0.5, and times
					// maxWindVol 0.5 that is 0.25.
					vol = (RPM/RPMLimit -startWind) * (1/(1-startWind));
				}
				else
				{
					vol =0;
				}
				
				wind.volume = vol*maxWindVol;
			}
			else
			{
				wind.volume = 0;
			}


			if(csc.iceTag == true)
			{
				// The target grows with the speed ratio and the throttle magnitude; ratio 1 at
				// full throttle gives 0.2 + 0.7 = 0.9.
				ice.volume = Mathf.Lerp(ice.volume, velRelationIce*(volMaxIce - volMinIce) + velRelationIce*Mathf.Abs(csc.getV_A())*volMinIce, Time.deltaTime*fadeIce);
			}
			else
			{
				if(ice.volume>0)
				{
					ice.volume -= Time.deltaTime*fadeIce;
				}
			}


		}


		if(wasPlayer == true)
		{
			FXExtra.volume = 1;
		}


	}


	/// <summary>
	/// Raises volume by deltaTime each frame while it is below vol, so a fade from 0 to 1 takes
	/// about one second.
	/// </summary>
	private void	fadeIn( AudioSource audio, float vol )
	{
		
		
		if(audio.volume < vol)
		{
			audio.volume += Time.deltaTime;
		}

	}

	private void	fadeOut( AudioSource audio, float vol )
	{
		
		
		if(audio.volume > vol)
		{
			audio.volume -= Time.deltaTime;
		}
		
	}

	private void updatePauseVol()
	{
		float muteVol = AudioManager.Instance.GetComponent<OptionsVolume> ().muteVolumeFX;

		if(GameRulesManager.Instance.rules.isGameEnded() == true)
		{
			// Lowers the sound after the race without silencing it.
			finishRaceVolFactor = Mathf.Lerp(finishRaceVolFactor,0.15f,Time.deltaTime);
		}
		else
		{
			finishRaceVolFactor = Mathf.Lerp(finishRaceVolFactor,1f,Time.deltaTime);
		}

		if(wasPlayer == true || bActivateAllSounds == true)
		{
			// Applies the race factor to every effect source; muteVolumeFX 0 pauses them instead
			// of zeroing them.
			turbo.volume *= finishRaceVolFactor;
			wind.volume *= finishRaceVolFactor;
			motorMax.volume *= finishRaceVolFactor;
			FXRoce.volume *= finishRaceVolFactor;
			FXPunishment.volume *= finishRaceVolFactor;
			FXSupersalida.volume *= finishRaceVolFactor;
			FXExtra.volume *= finishRaceVolFactor;
			ice.volume *= finishRaceVolFactor;

			if(muteVol == 0)
			{
				turbo.Pause();
				wind.Pause();
				motorMax.Pause();
				FXRoce.Pause();
				FXPunishment.Pause();
				FXSupersalida.Pause();
				FXExtra.Pause();
				ice.Pause();
			}
			else
			{
				turbo.UnPause();
				wind.UnPause();
				motorMax.UnPause();
				FXRoce.UnPause();
				FXPunishment.UnPause();
				FXSupersalida.UnPause();
				FXExtra.UnPause();
				ice.UnPause();
			}
		}


		finalLoopAc.volume *= finishRaceVolFactor;
		finalLoopDec.volume *= finishRaceVolFactor;

		// The engine loops follow the same FX mute flag as the effects.
		if(muteVol == 0)
		{

			finalLoopAc.Pause();
			finalLoopDec.Pause();

		}
		else
		{

			finalLoopAc.UnPause();
			finalLoopDec.UnPause();

		}


	}


	private void	updateFX()
	{

		// ctc is assigned only in StartEngine, hence the null check.
		if(ctc != null && ctc.getChoque() == true){
			if(wasPlayer == true || bActivateAllSounds == true)
			{
				FXExtra.PlayOneShot(AudioManager.Instance.choque, 1*finishRaceVolFactor);
			}
		}
		
	}


	public void	playRoce()
	{
		if(FXRoce != null)
		{
			if(wasPlayer == true || bActivateAllSounds == true)
			{
				if(bRocePlaying == false)
				{
					// A random loop is picked only when the scrape starts, so continued contact
					// keeps the same clip.
					FXRoce.clip = AudioManager.Instance.roceLoops[UnityEngine.Random.Range(0, AudioManager.Instance.roceLoops.Length)];
					FXRoce.Play();
				}

				// Only raises the volume, up to mute flag times race factor; after the race that
				// is 1 × 0.15 = 0.15.
				if(FXRoce.volume < 1*AudioManager.Instance.GetComponent<OptionsVolume>().muteVolumeFX*finishRaceVolFactor)
					FXRoce.volume = 1*AudioManager.Instance.GetComponent<OptionsVolume>().muteVolumeFX*finishRaceVolFactor;
				
				tRandRoceC += Time.deltaTime;
				
				if(tRandRoceC >= randTRoze)
				{
					tRandRoceC = 0;
					randTRoze = UnityEngine.Random.Range(0.4f, 1.8f);
				}

				bRocePlaying = true;
			}
		}
	}

	public void	stopRoce()
	{
		if(FXRoce != null)
		{
			if(wasPlayer == true || bActivateAllSounds == true)
			{
				// Clearing bRocePlaying makes the next playRoce pick a new clip.
				tRandRoceC = 0;
				randTRoze = UnityEngine.Random.Range(0.4f, 1.8f);
				
				if(FXRoce.volume > 0)
					FXRoce.volume = 0;

				bRocePlaying = false;
			}
		}
		
	}

	public void	playPunishment()
	{
		if(FXPunishment != null)
		{
			if(wasPlayer == true || bActivateAllSounds == true)
			{
				if(bPunishmentPlaying == false)
				{
					FXPunishment.clip = AudioManager.Instance.punishmentVallaLoops[UnityEngine.Random.Range(0, AudioManager.Instance.punishmentVallaLoops.Length)];
				}


				if(bPunishmentPlaying == false || FXPunishment.isPlaying == false)
					FXPunishment.Play();
				// Volume follows the punishment multiplier over 3; a multiplier of 1.5 gives 0.5
				// before the mute and race factors.
				FXPunishment.volume = 1*(csc.getMultiplyPunishment()/3f)*AudioManager.Instance.GetComponent<OptionsVolume>().muteVolumeFX * finishRaceVolFactor;

				bPunishmentPlaying = true;
			}
		}
	}

	public void		stopPunishment()
	{
		if(FXPunishment != null)
		{
			if(wasPlayer == true || bActivateAllSounds == true)
			{
				FXPunishment.volume = Mathf.Lerp(FXPunishment.volume,0,Time.deltaTime*5);

				bPunishmentPlaying = false;
			}
		}
	}

	public	void	updatePunishment()
	{
		if(wasPlayer == true || bActivateAllSounds == true)
		{
			// A very slow decay at rate 0.2.
			FXPunishment.volume = Mathf.Lerp(FXPunishment.volume,0,Time.deltaTime*0.2f);
		}
	}

	public void	playSpark()
	{
		if(FXExtra != null)
		{
			if(wasPlayer == true || bActivateAllSounds == true)
			{
				FXExtra.pitch = 1;
				FXExtra.clip = AudioManager.Instance.sparkClips[UnityEngine.Random.Range(0, AudioManager.Instance.sparkClips.Length)];
				FXExtra.loop = false;
				FXExtra.Play();
			}
		}
	}


	public void playSupersalida(bool bSup)
	{
		if(wasPlayer == true )
		{
			FXSupersalida.loop = false;
			if(bSup == true)
			{
				FXExtra.PlayOneShot(AudioManager.Instance.supersalidaOKClip, finishRaceVolFactor);
			}
			else
			{
				FXExtra.PlayOneShot(AudioManager.Instance.supersalidaFailClip, finishRaceVolFactor);
			}

			StartCoroutine(stopSupersalida());
		}
	}

	public void	playSupersalidaLoop(float pitch, float vol)
	{
		if(wasPlayer == true)
		{
			// Restarts only when the clip differs or has stopped; otherwise it adjusts pitch and
			// volume live, so repeated calls do not restart the loop.
			if(FXSupersalida.clip != finalLoopAc.clip || FXSupersalida.isPlaying == false)
			{
				FXSupersalida.pitch = pitch;
				FXSupersalida.volume = vol;
				FXSupersalida.clip = finalLoopAc.clip;
				FXSupersalida.loop = true;
				FXSupersalida.Play();
			}
			else
			{
				FXSupersalida.pitch = pitch;
				FXSupersalida.volume = vol;
			}
		}
	}

	
	public IEnumerator stopSupersalida()
	{
		if(wasPlayer == true)
		{
			FXSupersalida.loop = false;
			// Fades at about one unit per second; with loop cleared, the source ends after its
			// current pass.
			while( FXSupersalida.volume > 0 )
			{
				FXSupersalida.volume -= Time.deltaTime;
				yield return null;
			}
		}
		yield return null;
	}


	public	void	play360()
	{
		if(wasPlayer == true || bActivateAllSounds == true)
		{
			// Reuses the success clip at double pitch.
			FXExtra.pitch = 2;
			FXExtra.clip = AudioManager.Instance.supersalidaOKClip;
			FXExtra.loop = false;
			FXExtra.Play();
		}
	}

	
	public	void	playStartSupersalida()
	{
		if(wasPlayer == true)
		{
			FXExtra.pitch = 1;
			FXExtra.clip = AudioManager.Instance.despegueSupersalida;
			FXExtra.loop = false;
			FXExtra.Play();
		}
	}

	public	bool	getStarted()
	{
		return (started);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// AI ships toggle only the two engine loops.
		if(csc.ia == false || bActivateAllSounds == true)
		{
			turbo.enabled = !pauseStatus;
			wind.enabled = !pauseStatus;
			motorMax.enabled = !pauseStatus;
			FXRoce.enabled = !pauseStatus;
			FXPunishment.enabled = !pauseStatus;
			FXSupersalida.enabled = !pauseStatus;
			FXExtra.enabled = !pauseStatus;
			ice.enabled = !pauseStatus;
		}
		
		finalLoopAc.enabled = !pauseStatus;
		finalLoopDec.enabled = !pauseStatus;
	}

}
