/*
 * Fills the weekend tournament prize pop-up once, when it starts. For each rank from 1 to 6 it
 * writes the rank label, the kohins reward and the tokens reward into their TextMesh fields. All
 * values come from the WeekendTournamentManager on the UserInfoManager instance, so later changes
 * to the rewards are not reflected until the object starts again.
 */
using UnityEngine;

/// <summary>
/// rellena la poupup de informacion de premios weekend tournament
/// </summary>
public class PrizesPopUpInfo : MonoBehaviour {
	//las posiciones #1 - #6
	public TextMesh rank1Pos;
	public TextMesh rank2Pos;
	public TextMesh rank3Pos;
	public TextMesh rank4Pos;
	public TextMesh rank5Pos;
	public TextMesh rank6Pos;
	//los kohins
	public TextMesh rank1Kohins;
	public TextMesh rank2Kohins;
	public TextMesh rank3Kohins;
	public TextMesh rank4Kohins;
	public TextMesh rank5Kohins;
	public TextMesh rank6Kohins;
	//los token number
	public TextMesh rank1Tokens;
	public TextMesh rank2Tokens;
	public TextMesh rank3Tokens;
	public TextMesh rank4Tokens;
	public TextMesh rank5Tokens;
	public TextMesh rank6Tokens;

	void Start () {
		// The manager is taken from the UserInfoManager object rather than searched for in the
		// scene. Every row below depends on that component being there.
		WeekendTournamentManager wtm = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
		rank1Pos.text = wtm.getTextRango(1);
		rank2Pos.text = wtm.getTextRango(2);
		rank3Pos.text = wtm.getTextRango(3);
		rank4Pos.text = wtm.getTextRango(4);
		rank5Pos.text = wtm.getTextRango(5);
		rank6Pos.text = wtm.getTextRango(6);

		// The reward number for each rank is keyed by the string "kohins", and rank N fills row N.
		rank1Kohins.text =  wtm.getVariableRewardRango(1,"kohins").ToString();
		rank2Kohins.text =  wtm.getVariableRewardRango(2,"kohins").ToString();
		rank3Kohins.text =  wtm.getVariableRewardRango(3,"kohins").ToString();
		rank4Kohins.text =  wtm.getVariableRewardRango(4,"kohins").ToString();
		rank5Kohins.text =  wtm.getVariableRewardRango(5,"kohins").ToString();
		rank6Kohins.text =  wtm.getVariableRewardRango(6,"kohins").ToString();

		// The same lookup with the key "tokens" fills the token column, again with rank N in row
		// N.
		rank1Tokens.text =  wtm.getVariableRewardRango(1,"tokens").ToString();
		rank2Tokens.text =  wtm.getVariableRewardRango(2,"tokens").ToString();
		rank3Tokens.text =  wtm.getVariableRewardRango(3,"tokens").ToString();
		rank4Tokens.text =  wtm.getVariableRewardRango(4,"tokens").ToString();
		rank5Tokens.text =  wtm.getVariableRewardRango(5,"tokens").ToString();
		rank6Tokens.text =  wtm.getVariableRewardRango(6,"tokens").ToString();

	}
	
}
