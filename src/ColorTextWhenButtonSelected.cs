/*
 * Each frame recolors the TextMesh to match the linked button's isSelected flag, and writes the
 * color only when it differs from the current one.
 */
using UnityEngine;

public class ColorTextWhenButtonSelected : MonoBehaviour {

	public TextMesh tm;
	public ButtonScriptQuad bsq;
	public Color notSelectedColor = new Color(60f / 255f, 76f / 255f, 89f / 255f, 1f);
	public Color selectedColor = new Color (224f / 255f, 242f / 255f, 255f / 255f, 1f);

	void Start(){

	}

	void Update(){
		if(bsq.isSelected){
			if(tm.color != selectedColor) tm.color = selectedColor;
		}
		else {
			if(tm.color != notSelectedColor) tm.color = notSelectedColor;
		}
	}
}
