/*
 * Keeps the medal's ButtonScriptQuad scale factor equal to its parent's, copying it once in Start
 * and again every frame in Update.
 */
using UnityEngine;
using System.Collections;

public class CosmicMedal : MonoBehaviour {

	float targetTime;
	float targetScale;

	ButtonScriptQuad button;

	void Awake () {
		button = GetComponent<ButtonScriptQuad>();
	}

	public void StartAnimation(float targetScale,float time){
	}

	// Use this for initialization
	void Start () {
		GetComponent<ButtonScriptQuad>().scaleFactor = transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor;
	}
	
	/// <summary>
	/// Grows the scale factor linearly from 0 toward targetScale over targetTime seconds, one step
	/// per frame. For example, with 0.5 s the value at 0.25 s is half of targetScale.
	/// </summary>
	public IEnumerator Animate(float targetTime,float targetScale){
		float time = 0;
		while(time/targetTime < 1){
			float scale = Mathf.Lerp(0,targetScale,time/targetTime);
			time+= Time.deltaTime;
			transform.GetComponent<ButtonScriptQuad>().scaleFactor = scale;
			yield return null;
		}
	}

	// Update is called once per frame
	void Update () {
		button.scaleFactor = transform.parent.GetComponent<ButtonScriptQuad>().scaleFactor;
	}
}
