/*
 * Keeps a purchase popup in step, each frame, with the tier information UserInfoManager reports
 * for the track EditorManager returns as the one to buy. It shows the icon that matches the price
 * type and writes the price into that icon's nested TextMesh. It also switches the video and
 * get-it elements by tier, and moves the popup between two x positions depending on the
 * infiniteEditor stat.
 */
using UnityEngine;

public class PopUpPiezaEditor : MonoBehaviour {
	
	public GameObject kohinsIcon;
	public GameObject tokensIcon;
	public GameObject videoIcon;
	public TextMesh price;
	public GameObject getIt;
	public GameObject getItCenter;
	public GameObject infiniteOffer;
	
	private ButtonScriptQuad bsq;
	
	void Start () {
		bsq = GetComponent<ButtonScriptQuad>();
		videoIcon.SetActive(false);
	}
	
	void Update () {
		TierInfoConsultClass tic = UserInfoManager.Instance.GetTierInfo(EditorManager.Instance.getTrackToBuy());
		// A price type other than kohins or tokens leaves both icons as they were.
		if(tic.priceType == "kohins"){
			if(!kohinsIcon.activeSelf) kohinsIcon.SetActive(true);
			if(tokensIcon.activeSelf) tokensIcon.SetActive(false);
		}
		else if(tic.priceType == "tokens"){
			if(kohinsIcon.activeSelf) kohinsIcon.SetActive(false);
			if(!tokensIcon.activeSelf) tokensIcon.SetActive(true);
		}
		if(tokensIcon.activeSelf){
			// The price TextMesh is looked up each frame as the first child of the first child of
			// the active icon, replacing the Inspector value.
			price = tokensIcon.transform.GetChild(0).GetChild (0).GetComponent<TextMesh>();
		}
		else{
			price = kohinsIcon.transform.GetChild(0).GetChild (0).GetComponent<TextMesh>();
		}
		if(price != null) price.text = tic.price.ToString ();
		
		if(tic.tier == "basic" || tic.tier == "rare"){
			if(!videoIcon.activeSelf) videoIcon.SetActive(true);
			if(!getIt.activeSelf) getIt.SetActive(true);
			if(getItCenter.activeSelf) getItCenter.SetActive(false);
		}
		else{
			if(videoIcon.activeSelf) videoIcon.SetActive(false);
			if(getIt.activeSelf) getIt.SetActive(false);
			if(!getItCenter.activeSelf) getItCenter.SetActive(true);
		}

		if(UserInfoManager.Instance.GetStatsInfo().infiniteEditor){
			// The exact x values act as two states. With infiniteEditor set, the popup moves from
			// 0.645 to 0.5 and hides the offer; without it, the popup moves back and shows the
			// offer. Any other x is left alone.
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
