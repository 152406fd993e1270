/*
 * Creates the buy-attempts and buy-tokens pop-ups as hidden children of this object. Once at
 * start, it fills the attempts pop-up with the local player's position, best time and rank badge.
 * After that it only shows or hides the pop-ups on request.
 */
using UnityEngine;

public class WeekendTournamentRetryPopUp: MonoBehaviour {

	public GameObject BuyAttemptsPopUp;
	public GameObject BuyTokensPopUp;
	WeekendTournamentManager WTM;

	/// <summary>
	/// Both pop-ups are built in Awake so they exist before Start writes into them. Assigning the
	/// public fields replaces anything set in the inspector.
	/// </summary>
	void Awake() {
		WTM = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
		BuyAttemptsPopUp = Instantiate (Resources.Load ("WeekendTournament/BuyAttemptsPopUp")) as GameObject;
		BuyAttemptsPopUp.transform.parent = transform;
		BuyAttemptsPopUp.SetActive (false);

		BuyTokensPopUp = Instantiate (Resources.Load ("GUI/BuyTokenspopup(pause)")) as GameObject;
		BuyTokensPopUp.transform.parent = transform;
		BuyTokensPopUp.SetActive (false);
	}

	void Start() {
		TournamentPlayer localPlayer = WTM.GetCurrentTournament ().player;
		int currentPos = localPlayer.position;
		string position;
		// A position of 0 or less shows "--", so a player at -1 sees no number.
		if (currentPos <= 0) {
			position = "--";
		} else {
			position = currentPos.ToString();
		}

		Transform buyAttemptsQuad = BuyAttemptsPopUp.transform.FindChild("BuyAttemptsPopUpQuad");
		buyAttemptsQuad.FindChild ("NPos").gameObject.SetActive (true);
		buyAttemptsQuad.FindChild ("Pos").gameObject.SetActive (true);
		buyAttemptsQuad.FindChild ("NRecord").gameObject.SetActive (true);
		buyAttemptsQuad.FindChild ("Record").gameObject.SetActive (true);
		buyAttemptsQuad.FindChild ("NRecord").GetComponent<TextMesh> ().text = Utilities.transformTime (localPlayer.time,true);
		buyAttemptsQuad.FindChild ("NPos").GetComponent<TextMesh> ().text = position;

		int transformedRank = WTM.TransformRank(currentPos);
		// The rank from TransformRank is lowered by one to index the badge elements, so a rank of
		// 3 activates element 2.
		BuyAttemptsPopUp.transform.FindChild ("Ranks").GetComponent<ChildElementsGUIWeekendTournament> ().ActivateElement (transformedRank - 1);
	}

	public void ActivateBuyAttemptsPopUp() {
		BuyAttemptsPopUp.SetActive (true);
	}

	public void HideBuyAttemptsPopUp() {
		BuyAttemptsPopUp.SetActive (false);
	}

	public void ActivateBuyTokensPopUp() {
		BuyTokensPopUp.SetActive (true);
	}
}
