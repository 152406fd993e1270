/*
 * Drives the buy and select controls for the environment asset currently shown by an
 * EnvironmentAssetSelection. Start resolves the price label, both currency icons and the New badge
 * from the child hierarchy, so those children must exist. Each frame Update asks UserInfoManager
 * whether the asset of the selected environment is owned. If it is, SelectButton is shown;
 * otherwise BuyButton is shown with the tier price and currency icon. Update also toggles the
 * badge from NewUnlockManager.
 */
using UnityEngine;

public class ButtonScriptAvaliableEnvironmentAsset : MonoBehaviour
{
		private ButtonScriptQuad bsq;
		public Transform BuyButton;
		public Transform SelectButton;
		private TextMesh amount;
		private GameObject coinIcon;
		private GameObject tokenIcon;
		public EnvironmentAssetSelection eas;

		public GameObject newAsset;
	
		private void Start ()
		{
				bsq = GetComponent<ButtonScriptQuad> ();
				amount = BuyButton.FindChild ("BuyButtonQuad").FindChild ("Amount").GetComponent<TextMesh> ();
				coinIcon = BuyButton.FindChild ("CoinIcon").gameObject;
				tokenIcon = BuyButton.FindChild ("TokenIcon").gameObject;
				newAsset = this.transform.FindChild ("New").gameObject;
		}

		private void Update ()
		{
				if (UserInfoManager.Instance.GetEnvironmentAssetAvaliable (EnvironmentsManager.Instance.getSelectedIDEnvironment ().ToString (), eas.num_actualAsset)) {
						BuyButton.gameObject.SetActive (false);
						SelectButton.gameObject.SetActive (true);
				} else {
						// The tier key concatenates prefix, environment id and asset index, e.g.
						// environment 2 and asset 3 give environmentAsset23.
						string id = "environmentAsset" + EnvironmentsManager.Instance.getSelectedIDEnvironment ().ToString () + eas.num_actualAsset;
						int h = UserInfoManager.Instance.GetTierInfo (id).price;
						string hType = UserInfoManager.Instance.GetTierInfo (id).priceType;
						amount.text = h.ToString ();

						// Any priceType other than these two leaves both icons as they were.
						if (hType == "kohins") {
								coinIcon.gameObject.SetActive (true);
								tokenIcon.gameObject.SetActive (false);
						} else if (hType == "tokens") {
								coinIcon.gameObject.SetActive (false);
								tokenIcon.gameObject.SetActive (true);
						}

						BuyButton.gameObject.SetActive (true);
						SelectButton.gameObject.SetActive (false);
				}

				// The unlock key uses the asset index plus one, unlike the tier key: environment 2
				// and asset 3 give "24".
				string h2 = EnvironmentsManager.Instance.getSelectedIDEnvironment ().ToString () + (eas.num_actualAsset + 1).ToString ();
				if (NewUnlockManager.Instance.getEnvironmentAsset (h2)) {
						if (!newAsset.activeSelf) {
								newAsset.SetActive (true);
						}
				} else {
						if (newAsset.activeSelf) {
								newAsset.SetActive (false);
						}
				}
		}
}
