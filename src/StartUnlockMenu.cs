using UnityEngine;

public class StartUnlockMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Runs the unlock check each time the menu scene starts.
        ProgressionManager.Instance.checkUnlock();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
