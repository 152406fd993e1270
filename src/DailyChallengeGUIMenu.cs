using UnityEngine;

/// <summary>
/// The menu's daily challenge button: it plays only once progress has unlocked the daily challenge.
/// </summary>
public class DailyChallengeGUIMenu : MonoBehaviour {

	public bool bEnabled;

	void Update()
	{
		bEnabled = UserInfoManager.Instance.GetPlayerInfo().bUnlockDaily;
	}
}
