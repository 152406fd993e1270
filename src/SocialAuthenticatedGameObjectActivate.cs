/*
 * Each frame, shows the objects in gOs only while the social service is disconnected, and sets the
 * main button's type and helper components by platform. On iPhone, a disconnected state disables
 * Desplegable and ButtonScriptActiveOther. Android keeps them enabled either way, and other
 * platforms always use type 288 with both enabled.
 */
using UnityEngine;

public class SocialAuthenticatedGameObjectActivate : MonoBehaviour {

	public GameObject[] gOs;
	public ButtonScriptQuad principalButton;

	void Update () {
		if(SceneManager.Instance.socialPlay.IsConnected()){
			foreach (GameObject item in gOs) {
				// The activeSelf check skips SetActive when the object already has the wanted
				// state.
				if(item.activeSelf){
					item.SetActive(false);
				}
			}
		}
		else{
			foreach (GameObject item in gOs) {
				if(!item.activeSelf){
					item.SetActive(true);
				}
			}
		}

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!SceneManager.Instance.socialPlay.IsConnected()){
				principalButton.gameObject.GetComponent<Desplegable>().enabled = false;
				principalButton.gameObject.GetComponent<ButtonScriptActiveOther>().enabled = false;
				// 271 is used whenever iPhone or Android is disconnected, and 288 otherwise.
				principalButton.buttonType = 271;
			}
			else{
				principalButton.gameObject.GetComponent<Desplegable>().enabled = true;
				principalButton.gameObject.GetComponent<ButtonScriptActiveOther>().enabled = true;
				principalButton.buttonType = 288;
			}
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			if(!SceneManager.Instance.socialPlay.IsConnected()){
				principalButton.gameObject.GetComponent<Desplegable>().enabled = true;
				principalButton.gameObject.GetComponent<ButtonScriptActiveOther>().enabled = true;
				principalButton.buttonType = 271;
			}else{
				principalButton.gameObject.GetComponent<Desplegable>().enabled = true;
				principalButton.gameObject.GetComponent<ButtonScriptActiveOther>().enabled = true;
				principalButton.buttonType = 288;
			}
		}
		else {
			principalButton.gameObject.GetComponent<Desplegable>().enabled = true;
			principalButton.gameObject.GetComponent<ButtonScriptActiveOther>().enabled = true;
			principalButton.buttonType = 288;
		}
	}

}
