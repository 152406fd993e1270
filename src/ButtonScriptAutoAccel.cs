/*
 * Keeps a toggle button in sync with the AutoAccel PlayerPrefs flag. Start loads the saved value
 * into the button's selection, and Update writes the current selection back every frame, pushing
 * changes onto an optional brother button.
 */
using UnityEngine;

public class ButtonScriptAutoAccel : MonoBehaviour
{
		public ButtonScriptQuad brother;
		private ButtonScriptQuad bsc;
		private bool lastSelectedState = false;

		private void Start ()
		{
				bsc = GetComponent<ButtonScriptQuad> ();
				// A missing key reads as 0, so on first run the toggle starts deselected.
				if (PlayerPrefs.GetInt ("AutoAccel") == 0) {
						bsc.isSelected = false;
				} else {
						bsc.isSelected = true;
				}
				if (bsc.buttonType == ButtonScriptQuad.ButtonType.NONE) {
						bsc.buttonType = ButtonScriptQuad.ButtonType.TOUCH_API_FINGER_UP_1
								| ButtonScriptQuad.ButtonType.BUTTON_ANDROID_1
								| ButtonScriptQuad.ButtonType.BUTTON_IOS_1;
				}
		}

		private void Update ()
		{
				if (bsc.isSelected) {
						PlayerPrefs.SetInt ("AutoAccel", 1);
						// Only the false-to-true edge is pushed, so the brother can be changed
						// afterwards without being forced back every frame.
						if (brother != null && lastSelectedState==false) {
						brother.isSelected=true;
						}
				} else {
						PlayerPrefs.SetInt ("AutoAccel", 0);
						if (brother != null && lastSelectedState==true) {
						brother.isSelected=false;
						}
				}

				lastSelectedState=bsc.isSelected;
		}
}
