using UnityEngine;

public class GoldenSkinIconSelecNaves : MonoBehaviour {
	public GameObject goldenIcon;
	private ButtonScriptQuad bsq;
	// Use this for initialization
	void Start () {
		bsq=GetComponent<ButtonScriptQuad>();
	}
	
	// Update is called once per frame
	void Update () {
		// Only toggles on a change, so the icon follows isSelected without calling SetActive every
		// frame.
		if(bsq.isSelected && !goldenIcon.activeSelf)
			goldenIcon.SetActive(true);
		else if(!bsq.isSelected && goldenIcon.activeSelf)
			goldenIcon.SetActive(false);
	}
}
