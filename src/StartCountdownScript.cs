using UnityEngine;
using System.Collections;

public class StartCountdownScript : MonoBehaviour
{

    Animation countDownAnimation;
    CountDown countDownScript;

    // Use this for initialization
    void Start()
    {

        countDownAnimation = GetComponent<Animation>();
        countDownScript = GetComponent<CountDown>();
    }

    public void StartCountdown()
    {
 
		//Habilitamos el script de salida para los karts
		foreach (System.Collections.Generic.KeyValuePair< int, Racer> pair in RacerManager.Instance.racers)  
		{
			// Every racer's vehicle must have a Supersalida component, or this line throws.
			pair.Value.getVehicle().GetComponent<Supersalida>().enabled = true;
		}
		

		//Disparamos el FX de cuenta atras
		AudioManager.Instance.playFX(AudioManager.EventsType.count321);
		// The start boost is enabled before the countdown runs, so karts can time their boost
		// during it.
		countDownScript.enabled = true;
			
        countDownAnimation.Play();
    }

    public IEnumerator WaitStartCountdown(float seconds)
    {
        // The wait is in scaled time, so a time scale of zero stalls the countdown.
        yield return new WaitForSeconds(seconds);

        StartCountdown();
        yield return null;
    }

}
