/*
 * Does the same job as the single-piece popup, but for a number of pieces, and looks tier
 * information up under the track ID prefixed with N. The amount is kept as text in a TextMesh
 * below the AmountMark child. Restart sets the amount to a default for each tier. Update
 * multiplies the unit price by the amount and shows the video option only while the amount equals
 * that default.
 */
using UnityEngine;

public class PopUpPiezaNumEditor : MonoBehaviour {
	
	public GameObject kohinsIcon;
	public GameObject tokensIcon;
	public GameObject videoIcon;
	public TextMesh price;
	public TextMesh amountText;
	public GameObject getIt;
	public GameObject getItCenter;
	public GameObject infiniteOffer;
	
	private ButtonScriptQuad bsq;
	
	void Start () {
		bsq = GetComponent<ButtonScriptQuad>();
		// Cached once; Restart and Update read and write the amount through this TextMesh.
		amountText = transform.FindChild("AmountMark").GetChild(0).GetChild (0).GetComponent<TextMesh>();
		videoIcon.SetActive(false);
		// The object disables itself after setup, so Restart relies on Start having already run,
		// or amountText is still unset.
		this.gameObject.SetActive(false);
	}

	public void Restart(){
		TierInfoConsultClass tic = UserInfoManager.Instance.GetTierInfo("N"+EditorManager.Instance.getTrackToBuy());
		// Defaults fall as the tier rises: basic 4, rare 3, special 2, mystic 1. Any other tier
		// leaves the text unchanged.
		if(tic.tier == "basic"){
			amountText.text = "4";
		}
		else if(tic.tier == "rare"){
			amountText.text = "3";
		}
		else if(tic.tier == "special"){
			amountText.text = "2";
		}
		else if(tic.tier == "mystic"){
			amountText.text = "1";
		}
	}
	
	void Update () {
		TierInfoConsultClass tic = UserInfoManager.Instance.GetTierInfo("N"+EditorManager.Instance.getTrackToBuy());
		// Convert.ToInt32 throws a FormatException if the text is not a whole number, so the
		// TextMesh must hold digits before the first Update.
		int amount = System.Convert.ToInt32(amountText.text);
		if(tic.priceType == "kohins"){
			if(!kohinsIcon.activeSelf) kohinsIcon.SetActive(true);
			if(tokensIcon.activeSelf) tokensIcon.SetActive(false);
		}
		else if(tic.priceType == "tokens"){
			if(kohinsIcon.activeSelf) kohinsIcon.SetActive(false);
			if(!tokensIcon.activeSelf) tokensIcon.SetActive(true);
		}
		if(tokensIcon.activeSelf){
			price = tokensIcon.transform.GetChild(0).GetChild (0).GetComponent<TextMesh>();
		}
		else{
			price = kohinsIcon.transform.GetChild(0).GetChild (0).GetComponent<TextMesh>();
		}
		// For example, a unit price of 50 with an amount of 3 shows 150.
		if(price != null) price.text = (tic.price * System.Convert.ToInt32(amountText.text)).ToString ();

		// Only the tier's default amount counts as a match; for example, a rare tier at amount 2
		// shows getItCenter instead of the video and get-it buttons.
		if(((tic.tier == "basic" && amountText.text == "4") ||
		   (tic.tier == "rare" && amountText.text == "3") ||
		   (tic.tier == "special" && amountText.text == "2") ||
		   (tic.tier == "mystic" && amountText.text == "1"))){
			// All three objects switch together, keyed only on the video icon's current state.
			if(!videoIcon.activeSelf){
				videoIcon.SetActive(true);
				getIt.SetActive(true);
				getItCenter.SetActive(false);
			}
		}  
		else{
			if(videoIcon.activeSelf){
				videoIcon.SetActive(false);
				getIt.SetActive(false);
				getItCenter.SetActive(true);
			}
		}

		if(UserInfoManager.Instance.GetStatsInfo().infiniteEditor){
			// Uses the same two-position toggle as the single-piece popup.
			if(bsq.position.x == 0.645f){
				Vector2 pos = bsq.position;
				pos.x = 0.5f;
				bsq.position = pos;
				infiniteOffer.SetActive(false);
			}
		}
		else{
			if(bsq.position.x == 0.5f){
				Vector2 pos = bsq.position;
				pos.x = 0.645f;
				bsq.position = pos;
				infiniteOffer.SetActive(true);
			}
		}
	}
}
