/*
 * Shows the section button's New badge while any child track of this object is flagged as newly
 * unlocked. Initialize must run before updateNewUnlockIcon is called, because it builds the track
 * list and finds the badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonScriptNewTracksSection : MonoBehaviour
{
	public GameObject newUnlock;
	public GameObject button;
	private List<GameObject> tracks;
	

	public void Initialize(){
		tracks = new List<GameObject> ();

		for (int i=0; i<transform.childCount; i++) {
						tracks.Add (transform.GetChild (i).gameObject);
		}

		newUnlock = button.transform.FindChild ("New").gameObject;
		
		updateNewUnlockIcon ();
	}

	/// <summary>
	/// Returns on the first flagged child; an object with no children gives false.
	/// </summary>
	private bool updateNewUnlocks(){
		for (int i=0; i<tracks.Count; i++) {
			if(NewUnlockManager.Instance.getNewUnlockedTrack(tracks[i].name)){
				return true;
			}
		}
		return false;
	}
	
	public void updateNewUnlockIcon(){
		if (updateNewUnlocks ()) {
			if(!newUnlock.activeSelf){
				newUnlock.SetActive(true);
			}
		} else {
			if(newUnlock.activeSelf){
				newUnlock.SetActive(false);
			}
		}
	}
	
	void Update ()
	{	
		
	}
}
