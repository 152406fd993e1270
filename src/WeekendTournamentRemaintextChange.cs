/*
 * Each frame, refreshes a TextMesh from the current weekend tournament's remaining tries. The
 * object named "Yes" only switches between two texts. Every other instance also shows or hides the
 * reload object and sets the button type of the attempts window, both found three parents up,
 * depending on whether tries have run out.
 */
using UnityEngine;

public class WeekendTournamentRemainTextChange : MonoBehaviour {

	TextMesh tm;
	WeekendTournamentManager WTM;

	GameObject recargar;
	ButtonScriptQuad bsqAttempts;

	void Awake () {
		tm = GetComponent<TextMesh>();
		WTM = UserInfoManager.Instance.GetComponent<WeekendTournamentManager>();
		// Only objects not named "Yes" use these references, because Update reads them on that
		// branch alone.
		if (name != "Yes") {
			recargar = transform.parent.parent.parent.FindChild("Recargar").gameObject;
			bsqAttempts = transform.parent.parent.parent.FindChild("AttemptsWindow").GetComponent<ButtonScriptQuad>();
		}
	}

	void Update () {
		if (WTM.GetCurrentTournament() != null) {
			int remainingTries = WTM.GetCurrentTournament().player.GetRemainingTries();
			if (name == "Yes") {
				if (remainingTries == 0) {
					tm.text = LanguageManager.Instance.getText (166);
				} else {
					tm.text = LanguageManager.Instance.getText (304);
				}
			} else {
				if (remainingTries == 0) {
					recargar.SetActive(true);
					tm.text = LanguageManager.Instance.getText (166);
					bsqAttempts.buttonType = 270;
				}
				else {
					recargar.SetActive(false);
					tm.text = LanguageManager.Instance.getText (78);
					bsqAttempts.buttonType = 0;
				}
			}
		}
	}
}
