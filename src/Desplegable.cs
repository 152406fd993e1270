/*
 * Reveals the buttons one at a time while the desplegable button is selected, and hides them in
 * reverse order when it is not. Each button has a timer that moves between -1 and 1 at velocity
 * per second. For example, at velocity 10 each button takes 0.2 s to appear or disappear.
 */
using UnityEngine;

public class Desplegable : MonoBehaviour {

	public ButtonScriptQuad desplegable;
	public ButtonScriptQuad[] buttons;
	private float[] timers;
	private int i = 0;
	public float velocity = 10f;

	void Start(){
		timers = new float[buttons.Length];
		for(int i = 0; i < buttons.Length; i++){
			timers[i] = -1;
			buttons[i].gameObject.SetActive(false);
		}
		if(desplegable.buttonType == ButtonType.No) desplegable.buttonType = ButtonType.ButtonLayout1;
	}

	void Update(){
		if(desplegable.isSelected){
			if(i < buttons.Length){
				if(timers[i] < 1){
					timers[i] += Time.deltaTime*velocity;
				}
				else{
					buttons[i].gameObject.SetActive(true);
					timers[i] = 1;
					if(i < buttons.Length-1){
						i++;
					}
					else{
						i = buttons.Length;
					}
				}
			}
		}
		else{
			// Once all buttons are shown, i equals the array length, so it steps back to the last
			// button before folding starts.
			if(i == buttons.Length)
				i = buttons.Length-1;
			if(timers[i] > -1){
				timers[i] -= Time.deltaTime*velocity;
			}
			else{
				timers[i] = -1;
				buttons[i].gameObject.SetActive(false);
				if(i > 0){
					i--;
				}
				else{
					i = 0;
				}
			}
		}
	}
}
