/*
 * Shows a row of skin buttons for the currently selected ship, or a single locked marker when that
 * ship is locked. Each frame it reads the selection from NaveSelectionManager. It then shifts
 * every button's y texture coordinates down by two rows of height altura for each step in the ship
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinsGuiChange : MonoBehaviour {

	public ButtonScriptQuad locked;
	public List<ButtonScriptQuad> skins;
	public List<SkinSelector> skinsToChange;
	public bool SelectedSkin;
	public List<float> UViniY;
	public List<float> UVfinY;
	public int naveSelected = 0;
	public int skinSelected = 0;
	public float altura;
	private SkinSelector skin;

	// Use this for initialization
	void Start () {
		// Start runs before the first Update, so the base y values are captured before Update
		// overwrites them. Every entry copies skins[0], and Update reads only index 0.
		UViniY = new List<float> ();
		UVfinY = new List<float> ();
		for (int a = 0; a < skins.Count; a++) {
			UViniY.Add(skins [0].normalUVini.y);
			UVfinY.Add(skins [0].normalUVfin.y);
		}
		skin = NaveSelectionManager.Instance.naveSelected.GetComponent<SkinSelector> ();
	}

	// Update is called once per frame
	void Update () {
		skin = NaveSelectionManager.Instance.naveSelected.GetComponent<SkinSelector> ();
		skinSelected = skin.skinSelected;
		naveSelected = NaveSelectionManager.Instance.GetNaveSelectedInt ();
		// navesLocked is indexed by the ship index, so it must hold an entry for every selectable
		// ship.
		if (NaveSelectionManager.Instance.navesLocked[naveSelected] == false) {
			UnlockAllSkins();
			for (int a = 0; a < skins.Count; a++) {
				// The new y is the base minus 2·altura·index; for example, base 0.9, altura 0.1
				// and ship 2 give 0.5. The normal, selected and inactive rectangles all get the
				// same y pair.
				skins [a].normalUVini.y = UViniY [0] - 2 * altura * naveSelected;
				skins [a].normalUVfin.y = UVfinY [0] - 2 * altura * naveSelected;
				skins [a].selectedUVini.y = UViniY [0] - 2 * altura * naveSelected;
				skins [a].selectedUVfin.y = UVfinY [0] - 2 * altura * naveSelected;
				skins [a].inactiveUVini.y = UViniY [0] - 2 * altura * naveSelected;
				skins [a].inactiveUVfin.y = UVfinY [0] - 2 * altura * naveSelected;
			}
		} else {
			LockAllSkins();
		}
	}

	void LockAllSkins(){
		for (int a = 0; a < skins.Count; a++) {
			skins [a].gameObject.SetActive (false);
		}
		locked.gameObject.SetActive (true);
	}

	void UnlockAllSkins(){
		for (int a = 0; a < skins.Count; a++) {
			skins [a].gameObject.SetActive (true);
		}
		locked.gameObject.SetActive (false);
	}
}
