/*
 * Each frame shows the new badge if NewUnlockManager reports a new unlock for any ship index from
 * 0 to 7, and hides it otherwise.
 */
using UnityEngine;

public class ShipsButtonNewUnlock : MonoBehaviour {

	public GameObject newButton;

	void Update(){
		if(activate()){
			if(!newButton.activeSelf) newButton.SetActive(true);
		}
		else{
			if(newButton.activeSelf) newButton.SetActive(false);
		}
	}

	bool activate(){
		for(int i = 0; i < 8; i++){
			if(NewUnlockManager.Instance.getNewNaveUnlocked(i)){
				return true;
			}
		}
		return false;
	}
}
