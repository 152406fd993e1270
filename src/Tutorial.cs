/*
 * Runs the first in-game tutorial. If the player's bTutorial1 flag is already set at Start, the
 * object deactivates itself. Otherwise Update counts scaled time and, after 9.8 seconds, calls
 * startTutorial once: it hides race HUD elements, shows tutorial overlays, freezes time and mutes
 * audio. finish reverses this and enables pausing. saltoTutorial, called from the trigger, shows a
 * timed jump hint.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public bool bPauseAvaliable = false;
    private bool bStarted = false;

    /// <summary>
    /// This is the number of seconds of scaled time, counted in actTime, that pass before
    /// startTutorial runs.
    /// </summary>
    private float timeStartTutorial = 09.8f;
   
    public GameObject[] activations;
    public GameObject[] desactivations;

    private float actTime = 0;

	// Use this for initialization
	void Start ()
    {
        if (UserInfoManager.Instance.GetPlayerInfo().bTutorial1)
        {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // bStarted keeps startTutorial to a single call. Because actTime grows by Time.deltaTime,
        // the count stops while timeScale is 0.
        if (!UserInfoManager.Instance.GetPlayerInfo().bTutorial1 && actTime >= timeStartTutorial && !bStarted)
        {
            bStarted = true;
            startTutorial();   
        }
	    actTime += Time.deltaTime;
	}

    void startTutorial()
    {
        //primer tutorial

        //desactivamos objetos de la interfaz
        desactivations = new GameObject[4];
        desactivations[0] = GameObject.Find("Speed");
        desactivations[1] = GameObject.Find("Positions");
        desactivations[2] = GameObject.Find("Laps");
        desactivations[3] = GameObject.Find("LapTime");

        activations = new GameObject[5];
        //de moviles
        activations[0] = GameObject.Find("Left").transform.FindChild("Tutorial").gameObject;
        // FindChild on an active parent reaches a child even when that child is inactive, which
        // GameObject.Find would not return.
        activations[1] = GameObject.Find("Right").transform.FindChild("Tutorial").gameObject;

        //de los botones del cuadrado a la derecha
        activations[2] = GameObject.Find("HorizontalButtons").transform.FindChild("Tutorial").gameObject;
        activations[3] = GameObject.Find("VerticalButtons").transform.FindChild("Tutorial").gameObject;

        //del texto abajo
        activations[4] = GameObject.Find("HUD").transform.FindChild("GameTutorial").gameObject;



        GameObject tutorial = GameObject.Find("GameTutorial");

        // A timeScale of 0 freezes scaled time for the whole game until finish sets it back to 1.
        Time.timeScale = 0;
        AudioManager.Instance.GetComponent<OptionsVolume>().mute();

        foreach (GameObject go in activations)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in desactivations)
        {
            go.SetActive(false);
        }
        


    }

    public void saltoTutorial()
    {
        // This replaces the array that startTutorial filled.
        activations = new GameObject[1];

        //aviso para el salto
        activations[0] = GameObject.Find("HUD").transform.FindChild("AirMobile").gameObject;
        foreach (GameObject go in activations)
        {
            go.SetActive(true);
            go.GetComponent<TimerAlive>().setTimer(2);
        }

    }

    public void finish()
    {
        Time.timeScale = 1;
        AudioManager.Instance.GetComponent<OptionsVolume>().unMute();
        
        // finish hides whatever activations holds at this moment. If saltoTutorial ran in between,
        // that is the jump hint, not the startTutorial overlays.
        foreach (GameObject go in activations)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in desactivations)
        {
            go.SetActive(true);
        }
        // Within this class, only finish sets bPauseAvaliable to true.
        bPauseAvaliable = true;
    }

}
