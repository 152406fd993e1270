/*
 * Controls the ship-selection screen's Go button and related popups. Start re-executes the
 * selected ship's button under NavesWindow, passing false when the ship, its skin or its skin
 * colour entry is locked. Start also picks which shop offer to show based on which ship packs are
 * unlocked. Each frame Update shows Go only when the full ship, skin and colour combination is
 * available. It opens one-shot popups for specific levels and shows the golden-extra price window
 * while skin 3 is chosen. DeactivateGO lets other code hide Go directly.
 */
using UnityEngine;
using System;

public class ButtonScriptGoButton : MonoBehaviour
{
		public ButtonScriptQuad go;

		public GameObject popUpRecommended;

		public GameObject priceWindowGoldenExtra;
		/// <summary>
		/// Limits the recommended popup to one opening per lifetime of this component.
		/// </summary>
		private bool bPopUpAvaliable=true;
	
		void Start ()
		{
				// The checks run from coarse to fine: ship, then skin by index, then the skin
				// entry whose id is skin digit plus colour digit. The first failure calls
				// executeButton(false), and only a full pass calls executeButton(true).
				if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).avaliable) {
						transform.FindChild ("NavesWindow").transform.FindChild (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).GetComponent<ButtonScriptQuad> ().executeButton (false);
				} else if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins [NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()]].avaliable) {
						transform.FindChild ("NavesWindow").transform.FindChild (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).GetComponent<ButtonScriptQuad> ().executeButton (false);
				} else if (!UserInfoManager.Instance.GetNaveInfo (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).skins.Find ((SkinInfoClass obj) => obj.id == NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString () + NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()].ToString ()).avaliable) {
						transform.FindChild ("NavesWindow").transform.FindChild (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).GetComponent<ButtonScriptQuad> ().executeButton (false);
				} else {
						transform.FindChild ("NavesWindow").transform.FindChild (NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ()).GetComponent<ButtonScriptQuad> ().executeButton (true);
				}

				// Offers advance in order: pack 1 until it is unlocked, then pack 2, then
				// BoxButton once both packs are unlocked.
				if (!UserInfoManager.Instance.navesFromPackUnlocked ()) {
						transform.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (true);
						transform.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (false);
						transform.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (false);
				} else if (!UserInfoManager.Instance.navesFromPackUnlocked2 ()) {
						transform.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (false);
						transform.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (true);
						transform.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (false);
				} else {
						transform.FindChild ("ShopWindow").FindChild ("ShipsPack1").gameObject.SetActive (false);
						transform.FindChild ("ShopWindow").FindChild ("ShipsPack2").gameObject.SetActive (false);
						transform.FindChild ("ShopWindow").FindChild ("BoxButton").gameObject.SetActive (true);
				}
		}



	
	
		void Update ()
		{
				//PRESS GO SHOW
				string n = NaveSelectionManager.Instance.GetNaveSelectedInt ().ToString ();
				int skin = NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()];
				int rgb = NaveSelectionManager.Instance.naveSelectedRGB [NaveSelectionManager.Instance.GetNaveSelectedInt ()];
		
				// The id passed to Find is skin index and colour index concatenated, e.g. skin 2
				// with rgb 1 looks up "21".
				if (UserInfoManager.Instance.GetNaveInfo (n).avaliable && UserInfoManager.Instance.GetNaveInfo (n).skins [skin].avaliable && UserInfoManager.Instance.GetNaveInfo (n).skins.Find ((SkinInfoClass obj) => obj.id == skin.ToString () + rgb.ToString ()).avaliable) {
						go.gameObject.SetActive (true);
				} else {
						go.gameObject.SetActive (false);
				}

				if (LevelsManager.Instance.b) {
						// Fires for level 0_2 only while GetLevelUser("0_2").pos is -1.
						if (bPopUpAvaliable && LevelsManager.Instance.getLevelSelected ().GetType ().ToUpper () == "LEVEL" && LevelsManager.Instance.getLevelSelected ().getUniqueName () == "0_2" && UserInfoManager.Instance.GetLevelUser ("0_2").pos == -1) {
								popUpRecommended.SetActive (true);
								bPopUpAvaliable = false;
						}
				}

				if (LevelsManager.Instance.b && LevelsManager.Instance.getLevelSelected ().GetType ().ToUpper () == "LEVEL") {
						string s=LevelsManager.Instance.getLevelSelected ().getUniqueName ();

						// Splits the unique name at its first underscore, e.g. "1_2" gives 1 and
						// 2; the name must contain an underscore or Substring throws.
						int a = Convert.ToInt32 (s.Substring (0, s.IndexOf ("_")));
						int b = Convert.ToInt32 (s.Substring (s.IndexOf ("_") + 1, s.Length - s.IndexOf ("_") - 1));

						// Each display sets the counter straight to 2, which fails the check
						// below, so the rate popup appears at most once across levels 1_2 and 2_2.
						int rateTimesShown=PlayerPrefs.GetInt ("PopUpFirstTimeRate"); 
						if (s == "1_2" || s == "2_2") {
								if (rateTimesShown < 2) {
										if (s == "1_2" && UserInfoManager.Instance.GetLevelUser ("1_2").pos == -1) {
												UserInfoManager.Instance.GetComponent<PromotionalCodes> ().DisplayRateAppPopUp ();
												PlayerPrefs.SetInt ("PopUpFirstTimeRate", 2);
										} else if (s == "2_2" && UserInfoManager.Instance.GetLevelUser ("2_2").pos == -1) {
												UserInfoManager.Instance.GetComponent<PromotionalCodes> ().DisplayRateAppPopUp ();
												PlayerPrefs.SetInt ("PopUpFirstTimeRate", 2);
										}
								}
						}
				}


				// Skin index 3 shows the extra price window; the activeSelf checks avoid calling
				// SetActive every frame.
				if (NaveSelectionManager.Instance.naveSelectedSkin [NaveSelectionManager.Instance.GetNaveSelectedInt ()] == 3) {
						if (!priceWindowGoldenExtra.activeSelf) {
								priceWindowGoldenExtra.SetActive (true);
						}
				} else {
						if (priceWindowGoldenExtra.activeSelf) {
								priceWindowGoldenExtra.SetActive (false);
						}
				}

		}

		public void DeactivateGO ()
		{
				go.gameObject.SetActive (false);
		}
}
