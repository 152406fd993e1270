/*
 * Fades this object in or out by writing a 0 to 1 opacity into the ButtonScriptQuad's alpha each
 * frame. It needs a ButtonScriptQuad here and a GUIQuad on the first child.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {
	public float opacity = 0;
	public float timeFadeIn = 10;
	public float timeFadeOut = 10;
	
	float time;
	
	public bool fadeIn;
	public bool fadeOut;
	
	ButtonScriptQuad bsq;
	GUIQuad gq;
	
	public bool scaleAnim = false;
	public int scaleOrig = 1;
	public int scaleMax = 5;
	
	// Use this for initialization
	void Start () {
		bsq = GetComponent<ButtonScriptQuad>();
		gq = transform.GetChild(0).GetComponent<GUIQuad>();
		gq.forceAlpha = true;
		bsq.alpha = opacity;
		bsq.scaleFactor = scaleOrig;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeIn){
			time += Time.deltaTime;
			// After 5 of 10 seconds, opacity is 0.5; with scaleAnim, scale is then 2.5.
			opacity = time/timeFadeIn;
			if(scaleAnim){
				bsq.scaleFactor = opacity*scaleMax;
			}
			if(opacity >= 1f){
				opacity = 1f;
				// Resetting time lets a queued fade-out start from zero.
				time = 0;
				fadeIn = false;
				bsq.alpha = opacity;
			}
		}else if(fadeOut){
			time += Time.deltaTime;
			opacity = 1f - time/timeFadeOut;
			if(opacity <= 0f){
				opacity = 0f;
				time = 0;
				fadeOut = false;
				bsq.alpha = opacity;
			}
		}
		if(fadeIn||fadeOut){
			bsq = GetComponent<ButtonScriptQuad>();
			gq = transform.GetChild(0).GetComponent<GUIQuad>();
			gq.forceAlpha = true;
			bsq.alpha = opacity;
		}
	}
	
	public void StartfadeIn(){
		fadeIn = true;
	}
	public void StartfadeOut(){
		fadeOut = true;
	}
	
	/// <summary>
	/// Fade-in runs first because Update checks it before fade-out.
	/// </summary>
	public void StartfadeInOut(){
		fadeIn = true;
		fadeOut = true;
	}
}
