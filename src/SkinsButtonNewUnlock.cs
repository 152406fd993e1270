/*
 * Shows the new badge while any skin of the selected ship is flagged as newly unlocked in
 * NewUnlockManager, and hides it otherwise.
 */
using UnityEngine;

public class SkinsButtonNewUnlock : MonoBehaviour {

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
		for(int i = 0; i < 6; i++){
			// A skin ID is the ship index padded to two digits, then i, then optionally 1 to 3.
			// For example, ship 5 with i = 2 checks 052, 0521, 0522 and 0523.
			string idSkin = NaveSelectionManager.Instance.GetNaveSelectedInt().ToString ();
			if(idSkin.Length == 1) idSkin = "0"+idSkin;
			idSkin = idSkin + i;
			string idSkin1 = idSkin + 1;
			string idSkin2 = idSkin + 2;
			string idSkin3 = idSkin + 3;
			if(NewUnlockManager.Instance.getNewUnlockedSkin(idSkin) ||
			  NewUnlockManager.Instance.getNewUnlockedSkin(idSkin1) ||
			  NewUnlockManager.Instance.getNewUnlockedSkin(idSkin2) ||
			  NewUnlockManager.Instance.getNewUnlockedSkin(idSkin3)){
				return true;
			}
		}
		return false;
	}
}
