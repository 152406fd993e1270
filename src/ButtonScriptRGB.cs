/*
 * Drives one colour-variant button, whose numeric name is the variant index, for the selected ship
 * and skin. Each frame it sets the lock overlay from ship, skin and variant availability. While
 * the button is selected, it records the chosen variant in NaveSelectionManager. It tints
 * RGBMaterialGO with the variant colour from the ship's RGBProfiles and toggles the New badge.
 */
using UnityEngine;
using System;

public class ButtonScriptRGB : MonoBehaviour
{
		public GameObject lockedBUtton;
		public GameObject newButton;
		public GameObject RGBMaterialGO;
		private ButtonScriptQuad bsq;
		private int n;
		public float alpha = 0.5f;
	
	
		void Start ()
		{
				bsq = this.GetComponent<ButtonScriptQuad> ();
				n = System.Convert.ToInt32 (this.name);
		}

		void Update ()
		{
				// Selected swatches are drawn at alpha 0.9, others at 0.5.
				if (bsq.isSelected) {
						alpha = 0.9f;
				} else {
						alpha = 0.5f;
				}
		
				string tempID = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ();
				if (tempID.Length == 1)
						tempID = "0" + tempID;
		
				string tempsID = NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ();
				// The variant id is the skin index plus this name, e.g. skin 2 and button "1" give
				// "21".
				string tempRGBID = tempsID + this.transform.name;
		
				if (UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins.Find ((SkinInfoClass obj) => obj.id == tempRGBID).avaliable && UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).avaliable && UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins [NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()]].avaliable) {
						lockedBUtton.SetActive (false);
				} else {
						lockedBUtton.SetActive (true);
				}          
           
				if (bsq.isSelected) {
						NaveSelectionManager.Instance.whatRGB = this.transform.name;
				}          
				SkinSelector ss = NaveSelectionManager.Instance.naveSelected.GetComponent<SkinSelector> ();                 
				Color c = NaveSelectionManager.Instance.naveSelected.GetComponent<RGBProfiles> ().getRGB (NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()], n);                   
				    
				c.a = alpha;
				// Renderer.material gives this renderer its own material instance, so other
				// objects sharing the material are not tinted.
				RGBMaterialGO.GetComponent<Renderer> ().material.SetColor ("_Color", c);
		
				string tempID1 = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ();
				if (tempID1.Length == 1)
						tempID1 = "0" + tempID1;
				tempID1 += NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ();
				tempID1 += this.name;

				// The key is the two-digit ship number, the skin index and the variant, e.g. ship
				// 5, skin 2, variant 1 gives 0521; variant 0 never shows the badge.
				if (NewUnlockManager.Instance.getNewUnlockedSkin (tempID1) && this.name != "0") {
						if (!newButton.activeSelf)
								newButton.SetActive (true);
				} else {
						if (newButton.activeSelf)
								newButton.SetActive (false);
				}
		}
}
