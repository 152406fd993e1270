/*
 * Updates one skin button, named by its skin index, for the currently selected ship. Each frame it
 * sets the lock overlay, records this skin in NaveSelectionManager while the button is selected,
 * and toggles the New badge.
 */
using UnityEngine;
using System;

public class ButtonScriptAvaliableSkin : MonoBehaviour
{
		public GameObject lockedBUtton;
		public GameObject newButton;
		private ButtonScriptQuad bsq;
		private int n;
	
	
	
	
	
		void Awake ()
		{
				bsq = this.GetComponent<ButtonScriptQuad> ();
				// Convert.ToInt32 throws if the object name is not numeric; the value indexes the
				// ship's skins list.
				n = System.Convert.ToInt32 (this.name);
		}
	
		void Update ()
		{
				updateScript ();
			
		
		}
	
		public void updateScript ()
		{
				// The lock is hidden only when both this skin and the ship itself are available.
				if (UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins [n].avaliable && UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).avaliable) {
						lockedBUtton.SetActive (false);
				} else {
						lockedBUtton.SetActive (true);
				}          
           
				if (bsq.isSelected) {
						NaveSelectionManager.Instance.whatSkin = this.transform.name;                                          
				}          
		
				// The id is the two-digit ship number plus this name, with variants ending in
				// 1..3: ship 4 skin 2 checks 042, 0421, 0422 and 0423.
				string tempID = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ();
				if (tempID.Length == 1)
						tempID = "0" + tempID;
				tempID += this.name;

				string tempID1 = tempID + "1";
				string tempID2 = tempID + "2";
				string tempID3 = tempID + "3";
				if (NewUnlockManager.Instance.getNewUnlockedSkin (tempID) || NewUnlockManager.Instance.getNewUnlockedSkin (tempID1) || NewUnlockManager.Instance.getNewUnlockedSkin (tempID2) || NewUnlockManager.Instance.getNewUnlockedSkin (tempID3)) {
						if (!newButton.activeSelf)
								newButton.SetActive (true);
				} else {
						if (newButton.activeSelf)
								newButton.SetActive (false);
				}
		}
}
