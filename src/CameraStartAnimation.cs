/*
 * Plays a chain of camera clips at race start, then attaches this object to the first racer's
 * vehicle, disables the camera's TransformEqual and starts the countdown. When the skip flag is
 * set, the first Update does this handover at once and clears the flag.
 */
using UnityEngine;

public class CameraStartAnimation : MonoBehaviour {

	public int currentAnimationPlaying;
	public Animation referenceToAnimation;
	public AnimationClip[] anims;
	public GameObject nextCameraStartAnimation;
	public GameObject cameraToAffect;
	/// <summary>
	/// Once set, stops clip switching and keeps the countdown from starting again.
	/// </summary>
	bool finish = false;
	/// <summary>
	/// Cleared at the end of every Update, so the skip branch can run only on the first frame.
	/// </summary>
	bool bOnce = true;


	// Use this for initialization
	void Awake () {

		if(UserInfoManager.Instance.skipAnimStartRace == true)
		{
		}
		else
		{
				if (anims.Length == 0) {
					Debug.Log ("NO HAY ANIMACIONES EN LA CAMARA DE LA ESCENA");
				} else {
					currentAnimationPlaying = 0;
					referenceToAnimation.clip = anims [currentAnimationPlaying];
					referenceToAnimation.Play ();
				}
		}
	}

	// Update is called once per frame
	void Update () {

		if(UserInfoManager.Instance.skipAnimStartRace == true)
		{
			if(bOnce == true)
			{
				transform.parent = RacerManager.Instance.getRacer (0).getVehicle().transform;
				cameraToAffect.GetComponent<TransformEqual>().enabled=false;
				StartCoroutine(GameRulesManager.Instance.rules.countDown.GetComponent<StartCountdownScript>().WaitStartCountdown(2.0f));
				finish = true;
				UserInfoManager.Instance.skipAnimStartRace = false;

				//Set initial position to be close to the track
				Transform triggerTrack_1 = TriggersManager.Instance.getTriggerGameObject ("track","TriggerTrack_1").transform;
				// Puts the camera 10 units behind and 10 units above the first track trigger.
				cameraToAffect.transform.position = triggerTrack_1.position - 10.0f*triggerTrack_1.forward + 10.0f*triggerTrack_1.up;

			}
		}
		else
		{

				if (!finish) {

						// Moves to the next clip each time the current one stops, up to the last
						// index.
						if (currentAnimationPlaying < anims.Length - 1) {
								
								if (!referenceToAnimation.isPlaying) {
										referenceToAnimation.Stop ();
										currentAnimationPlaying++;
										referenceToAnimation.clip = anims [currentAnimationPlaying];
										referenceToAnimation.Play ();
								}
						} else if (currentAnimationPlaying == anims.Length - 1) {

								transform.parent = RacerManager.Instance.getRacer (0).getVehicle().transform;
						}

						// The countdown starts only when no next camera object is set.
						if (!referenceToAnimation.isPlaying && nextCameraStartAnimation == null) {

								if(!finish)
								{
									GameRulesManager.Instance.rules.countDown.GetComponent<StartCountdownScript>().StartCountdown();

								}

								//Now the player has the control of the camera 
									cameraToAffect.GetComponent<TransformEqual>().enabled=false;
									finish = true;
						}

				}

		}

		bOnce = false;
	}
}
