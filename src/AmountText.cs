/*
 * Each frame, looks up the tier of the track being bought and raises the number shown in
 * amountText to that tier's minimum if it is lower.
 */
using UnityEngine;

public class AmountText : MonoBehaviour {

	public TextMesh amountText;
	
	public int amount = 1;
	
	public int sign = 1;

	// Update is called once per frame
	void Update () {
		TierInfoConsultClass tierObj = UserInfoManager.Instance.GetTierInfo("N"+EditorManager.Instance.getTrackToBuy());
		// Tiers other than the four named keep 1; e.g. a rare track showing 2 is reset to 3.
		int minItems = 1;
		if (tierObj.tier == "basic")
		{
			minItems = 4;
		}
		else if (tierObj.tier == "rare")
		{
			minItems = 3;
		}
		else if (tierObj.tier == "special")
		{
			minItems = 2;
		}
		else if (tierObj.tier == "mystic")
		{
			minItems = 1;
		}

		if(System.Convert.ToInt32(amountText.text) < minItems)
		{
			amountText.text = minItems.ToString();
		}
	}
}
