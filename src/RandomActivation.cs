/*
 * Picks one of six loading-screen tip prefabs at random from Resources, places it under the UpBar
 * child and turns on its button script.
 */
using UnityEngine;

public class RandomActivation : MonoBehaviour {

	public GameObject pantalla;
	public int rand;

	public void startRandomActivation()
	{
		// Random.Range with int arguments excludes the upper bound, so rand runs from 0 to 5, one
		// value per case.
		rand = Random.Range(0, 6);
		switch(rand)
		{
		case 0:
			pantalla = Instantiate(Resources.Load("LoadingScreens/Tips/360")) as GameObject;
			break;
		case 1:
			pantalla = Instantiate(Resources.Load("LoadingScreens/Tips/Balance")) as GameObject;
			break;
		case 2:
			pantalla = Instantiate(Resources.Load("LoadingScreens/Tips/Checkpoints")) as GameObject;
			break;
		case 3:
			pantalla = Instantiate(Resources.Load("LoadingScreens/Tips/PerfectStart")) as GameObject;
			break;
		case 4:
			pantalla = Instantiate(Resources.Load("LoadingScreens/Tips/Shortcut")) as GameObject;
			break;
		case 5:
			pantalla = Instantiate(Resources.Load("LoadingScreens/Tips/Turbo")) as GameObject;
			break;
		}

		// Requires a child named UpBar, since FindChild returns null otherwise.
		pantalla.transform.parent = transform.FindChild("UpBar").transform;
		pantalla.GetComponent<ButtonScriptQuad>().enabled = true;
		pantalla.SetActive(true);
	}
}
