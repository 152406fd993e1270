using UnityEngine;

public class NameChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Read every frame so the label follows whichever ship is currently on the stand.
		GetComponent<TextMesh>().text = NaveSelectionManager.Instance.naveSelected.GetComponent<NaveStats>().name;
	}
}
