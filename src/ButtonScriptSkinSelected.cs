/*
 * Marks this skin button selected when its object name, parsed as an integer, equals the saved
 * skin of the selected ship, then runs the button.
 */
using UnityEngine;

public class ButtonScriptSkinSelected : MonoBehaviour {

	private ButtonScriptQuad bsq;

	// Use this for initialization
	void Start () {
		bsq = GetComponent<ButtonScriptQuad> ();
		if(NaveSelectionManager.Instance.naveSelectedSkin[NaveSelectionManager.Instance.GetNaveSelectedInt()] == System.Convert.ToInt32(name)) bsq.isSelected = true;
		else bsq.isSelected = false;
		if(bsq.isSelected) bsq.executeButton(true);
	}
}
