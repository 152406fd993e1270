/*
 * Mirrors the selection state of the ButtonScriptQuad on the same object onto other buttons. Start
 * caches that component and gives it a default trigger mask if none is set. LateUpdate runs after
 * every Update has run, so it sees the state set this frame, and copies that state to each target.
 * It copies isSelected, or its negation when inverse is on, into each target's active state and/or
 * isSelected, optionally only when the source is deselected or only when it is selected. With
 * instantButton the source is cleared right after the copy, so it behaves as a one-shot press.
 */
using UnityEngine;

public class ButtonScriptActiveOther : MonoBehaviour
{
		public ButtonScriptQuad[] buttons;
		public ButtonScriptQuad[] buttonsInverse;
		public bool onlyIfDeactivation = false;
		public bool onlyIfActivation = false;
		public bool instantButton = false;
		public bool inverse = false;
		public bool gameObjectActivation = true;
		public bool buttonScriptIsSelectedActivation = false;
		private ButtonScriptQuad me;
	
    
		void Start ()
		{
				me = this.GetComponent<ButtonScriptQuad> ();
				// Only an unconfigured button gets this default mask; any type already set on the
				// component is kept.
				if (me.buttonType == ButtonScriptQuad.ButtonType.NONE) {
						me.buttonType = ButtonScriptQuad.ButtonType.TOUCH_API_FINGER_UP_1
								| ButtonScriptQuad.ButtonType.BUTTON_ANDROID_1
								| ButtonScriptQuad.ButtonType.BUTTON_IOS_1;
				}
		}

		void LateUpdate ()
		{
				// inverse switches to the buttonsInverse list and writes the negated state; the
				// buttons list is then ignored.
				if (inverse) {
						foreach (ButtonScriptQuad b in buttonsInverse) {
								// When both filters are set, onlyIfDeactivation wins and
								// onlyIfActivation is never checked.
								if (onlyIfDeactivation) {
										if (!me.isSelected) {
												if (gameObjectActivation)
														b.gameObject.SetActive (!me.isSelected);
												if (buttonScriptIsSelectedActivation)
														b.isSelected = !me.isSelected;
										}
								} else if (onlyIfActivation) {
										if (me.isSelected) {
												if (gameObjectActivation)
														b.gameObject.SetActive (!me.isSelected);
												if (buttonScriptIsSelectedActivation)
														b.isSelected = !me.isSelected;
										}
								} else {
										if (gameObjectActivation)
												b.gameObject.SetActive (!me.isSelected);
										if (buttonScriptIsSelectedActivation)
												b.isSelected = !me.isSelected;
								}
						}
				} else {
						foreach (ButtonScriptQuad b in buttons) {
								if (onlyIfDeactivation) {
										if (!me.isSelected) {
												if (gameObjectActivation)
														b.gameObject.SetActive (me.isSelected);

												if (buttonScriptIsSelectedActivation)
														b.isSelected = me.isSelected;
										}
								} else if (onlyIfActivation) {
										if (me.isSelected) {
												if (gameObjectActivation)
														b.gameObject.SetActive (me.isSelected);

												if (buttonScriptIsSelectedActivation)
														b.isSelected = me.isSelected;
										}
								} else {
										if (gameObjectActivation)
												b.gameObject.SetActive (me.isSelected);
										if (buttonScriptIsSelectedActivation)
												b.isSelected = me.isSelected;
								}
						}
				}
				// Runs after the copy above, so targets receive the selected state once before the
				// reset. With onlyIfActivation they then keep it, because the deselected state is
				// filtered out on later frames.
				if (instantButton && me.isSelected)
						me.isSelected = !me.isSelected;
		}
}
