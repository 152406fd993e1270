using UnityEngine;

public class RotateCameraGUI : MonoBehaviour {
	
	private ButtonScriptQuad bsq;
	float enterSign;
	// Use this for initialization
	void Start () {
		bsq = GetComponent<ButtonScriptQuad>();
		// Sign is 1 or -1.
		enterSign = Mathf.Sign (Input.acceleration.y);
	}
	
	// Update is called once per frame
	void Update () {
		// Flat and portrait orientations leave the last angle unchanged.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
			bsq.angle = 0;
		} else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight ) {
			bsq.angle = 180;
		}
	}
}
