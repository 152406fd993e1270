/*
 * Shows a loading indicator and two error panels for online calls. StartLoading and StopLoading
 * keep a count, so with nested requests the indicator hides only when the last one ends. Either
 * error clears the count, resets Time.timeScale to 1, and after three seconds hides the panels
 * and, when withSceneChangeError is set, loads the "Menu" scene.
 */
using UnityEngine;
using System.Collections;

public class OnlineLoadingAndError : MonoBehaviour {
	public GameObject Loading;
	public GameObject Error;
	public GameObject Error2;
	public bool withSceneChangeError = true;
	/// <summary>
	/// Number of unfinished StartLoading calls, clamped so it never stays below zero.
	/// </summary>
	private int activeLoading;

	public void StartLoading(){
		Loading.SetActive(true);
		activeLoading++;
	}
	public void StopLoading(){
		activeLoading--;
		if(activeLoading <= 0){
			activeLoading = 0;
			Loading.SetActive(false);
		}
	}
	public void StartConnectionError(){
		if(!Error.activeSelf){
			Error.SetActive(true);
			Loading.SetActive(false);
			activeLoading = 0;
			Time.timeScale = 1;
			if(Error2 != null){
				Error2.SetActive(false);
			}
			StartCoroutine(WaitAndChange(3));
		}
	}
	public void StartConnectionError2(){
		if(!Error2.activeSelf){
			Error2.SetActive(true);
			Loading.SetActive(false);
			Error.SetActive(false);
			activeLoading = 0;
			Time.timeScale = 1;
			StartCoroutine(WaitAndChange(3));
		}
	}

	IEnumerator WaitAndChange(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Error.SetActive(false);
		if(Error2){
			Error2.SetActive(false);
		}
		if(withSceneChangeError){
			SceneManager.Instance.changeScene("Menu");
		}
	}
	public bool isSomebodyActive(){
		return Loading.activeSelf || Error.activeSelf;
	}
}
