using UnityEngine;

/// <summary>
/// Empty behaviour with no logic in Start or Update.
/// </summary>
public class CosmoramaWorld : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
