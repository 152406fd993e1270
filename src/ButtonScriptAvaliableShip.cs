/*
 * Maintains the lock overlay, Recommended badge and New badge of one ship button whose object name
 * is the ship index. Each frame it shows the lock while UserInfoManager reports the ship
 * unavailable. It raises the Recommended badge once when the selected level lists this ship. It
 * shows New if the ship itself, or any of the probed skin ids, is flagged as newly unlocked.
 */
using UnityEngine;
using System;

public class ButtonScriptAvaliableShip : MonoBehaviour
{
		public GameObject lockedBUtton;
		public GameObject recomendButton;
		public GameObject newButton;
		private bool bStop = false;
		private string n = "0";
		/// <summary>
		/// Cleared the first time the Recommended badge is shown; nothing here hides that badge
		/// again.
		/// </summary>
		private bool openPopUp=true;
	
		void Start ()
		{
				n = this.name;
				recomendButton = this.transform.FindChild ("Recommended").gameObject;

				newButton = this.transform.FindChild ("New").gameObject;

				if (UserInfoManager.Instance.GetNaveInfo (n).avaliable) {
						lockedBUtton.SetActive (false);
				} else {
						lockedBUtton.SetActive (true);
				}
		}
	
		void Update ()
		{
				if (UserInfoManager.Instance.GetNaveInfo (n).avaliable) {
						lockedBUtton.SetActive (false);
				} else {
						lockedBUtton.SetActive (true);
				}


				if (LevelsManager.Instance.b) {
						if (LevelsManager.Instance.getLevelSelected ().getGameRulesData ().recommendedShips.Contains (NaveSelectionManager.Instance.GetShipName (Convert.ToInt32 (n))) && openPopUp) {
								openPopUp=false;
								recomendButton.SetActive (true);
						}
				}





				// bStop records whether any check this frame wanted the badge; if none did, the
				// badge is hidden at the end.
				bStop = false;


				if (NewUnlockManager.Instance.getNewNaveUnlocked (Convert.ToInt32 (this.name))) {
						if (!newButton.activeSelf) {
								newButton.SetActive (true);
						}
						bStop = true;
				} else {
						// Probes ids made of the two-digit ship number and skin 0..4, with and
						// without a trailing 1, 2 or 3, e.g. ship 7 skin 2 checks 072, 0721, 0722
						// and 0723.
						for (int i = 0; i < 5; i++) {

								string tempID = this.name;
								if (tempID.Length == 1) {
										tempID = "0" + tempID;
								}								
								
								tempID+=i.ToString();

								string tempID1 = tempID + "1";
								string tempID2 = tempID + "2";
								string tempID3 = tempID + "3";
								if (NewUnlockManager.Instance.getNewUnlockedSkin (tempID) || NewUnlockManager.Instance.getNewUnlockedSkin (tempID1) || NewUnlockManager.Instance.getNewUnlockedSkin (tempID2) || NewUnlockManager.Instance.getNewUnlockedSkin (tempID3)) {
										if (!newButton.activeSelf) {
												newButton.SetActive (true);
										}
										bStop = true;
								}
						}
				}

				if (newButton.activeSelf && !bStop) {
						newButton.SetActive (false);
				}
		}         
}
