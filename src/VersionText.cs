using UnityEngine;

public class VersionText : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Prefixes "v" to the app version on the attached TextMesh.
        GetComponent<TextMesh>().text = "v" + Utilities.GetAppVersion().ToString();
    }
}
