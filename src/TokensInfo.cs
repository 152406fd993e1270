/*
 * Shows the player's token count on a TextMesh, easing the shown number toward the stored count
 * each frame and playing a coin sound until they match; setInfo jumps straight to the stored
 * count.
 */
using UnityEngine;

public class TokensInfo : MonoBehaviour {
	private TextMesh tm;
	private float actualNumber;
	void Start() {
		tm = GetComponent<TextMesh>();
		actualNumber = UserInfoManager.Instance.GetPlayerInfo().tokens;
	}
	public void setInfo() {
		actualNumber = UserInfoManager.Instance.GetPlayerInfo().tokens;
		GetComponent<TextMesh>().text = actualNumber.ToString();
	}
	// Update is called once per frame
	void Update () {
		string nombre = UserInfoManager.Instance.GetPlayerInfo().name;
		float auxActualNumber = actualNumber;
		actualNumber = Mathf.Lerp(actualNumber, UserInfoManager.Instance.GetPlayerInfo().tokens, Time.deltaTime * 5.0f);
		// If a step leaves the integer part unchanged, snap to the target: 90 easing toward 100 at
		// factor 0.08 reaches 90.8, still 90, so it becomes 100.
		if ((int)auxActualNumber == (int)actualNumber) { actualNumber = UserInfoManager.Instance.GetPlayerInfo().tokens; }

		if (Mathf.Abs(actualNumber) != UserInfoManager.Instance.GetPlayerInfo().tokens)
						AudioManager.Instance.playFX (AudioManager.EventsType.coins);
		tm.text = System.Convert.ToInt32 (actualNumber).ToString ();
	}
}
