/*
 * Drives a speed readout for the rigidbody given to setRacer; Update does nothing until one is
 * set. It shows the square of forward speed divided by 40. It fills velGUI with speed relative to
 * maxSpeed times maxSpeedTurboFactor, capped at 1, and shows speedFX only above 100 while the game
 * is running.
 */
using UnityEngine;

public class VelocityGUI : MonoBehaviour {
	
	private Rigidbody racer = null;

	public TextMesh velText;
	public ButtonScriptQuad velGUI;

    public GameObject speedFX;

    public GUIQuad sparksFXs;

    void Awake()
    {
        speedFX.SetActive(true);
        if (velText == null)
        {
            velText = transform.GetChild(0).transform.Find("Vel").GetComponent<TextMesh>();    
        }
    }
    
    void Start()
    {
        speedFX.SetActive(false);
        
    }

	public void setRacer( Rigidbody r){
		racer= r;
	}

	// Update is called once per frame
	void Update () {
		if (racer)
		{
			float vz = racer.transform.InverseTransformDirection(racer.velocity).z;
			vz = Mathf.Abs(vz);
			string txtVel = string.Format("{0:F0}", (vz*vz/40) );
			velText.text = txtVel;
			
			
			float antTmp = vz;
			antTmp /= ( racer.GetComponent<NaveStats>().maxSpeed* racer.GetComponent<NaveStats>().maxSpeedTurboFactor );
			antTmp = antTmp >1? 1:antTmp;
			velGUI.num = antTmp;
            if (vz > 100f && !GameRulesManager.Instance.rules.isGameEnded())
            {
                float aux = vz > 200f ? 200f : vz;
                // The factor falls linearly from 15 at speed 100 to 5 at speed 200 and stays at 5
                // beyond that; for example, vz 150 gives 10.
                float factor = (-0.1f * (aux - 100f)) + 15f;


                speedFX.SetActive(true);
                speedFX.GetComponent<ButtonScriptQuad>().scaleFactor = factor;
            }
            else
            {
                speedFX.SetActive(false);
            }

            // Sparks are switched on here but never switched off by this class.
            if (racer.transform.GetComponent<CollisionTriggerControl>().ondaChoque.activeSelf && !sparksFXs.gameObject.activeSelf)
            {
                sparksFXs.gameObject.SetActive(true);
            }
        }
	}
}
