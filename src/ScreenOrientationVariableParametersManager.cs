/*
 * Reads two sensitivity values from PlayerPrefs each frame and scales them by 150 into degree
 * values. It also exposes the device acceleration multiplied by a stored sign, which is rewritten
 * each frame from the screen and device landscape sides. A lazily created singleton persists
 * across scene loads.
 */
using UnityEngine;

public class ScreenOrientationVariableParametersManager : MonoBehaviour {
	
	public Vector2 accelerometer;
	
	public float sensibilityAccel;
	public float sensibilityAccel2;
	
	public float sensibilityAccelDegrees;
	public float sensibilityAccelDegrees2;
	
	private static ScreenOrientationVariableParametersManager _instance = null;
	public static ScreenOrientationVariableParametersManager Instance
	{
		get
		{
		 // If no instance exists, a new GameObject gets this component, and that component's Awake
		 // also assigns _instance.
		 if(_instance == null){
			GameObject go = new GameObject();
			_instance = go.AddComponent<ScreenOrientationVariableParametersManager>();
			go.name = "(singleton) " + typeof(ScreenOrientationVariableParametersManager).ToString();
		 }
		 return _instance;
		}
	}
	
	void Awake()
    {
		// Whichever component wakes last becomes _instance, including one placed in a scene.
		_instance =  GetComponent<ScreenOrientationVariableParametersManager>();
		transform.name = "(Singleton)"+transform.name ;
		DontDestroyOnLoad(this);
	}
	
	void Update(){
		// Calculo de valores:
		sensibilityAccel = PlayerPrefs.GetFloat("SensAccel");
		sensibilityAccel2 = PlayerPrefs.GetFloat("SensAccel2");
		
		// For example, SensAccel 0.5 gives 75.
		sensibilityAccelDegrees = sensibilityAccel * 150.0f;
		sensibilityAccelDegrees2 = sensibilityAccel2 * 150.0f;
		
		// The sign is refreshed before it is read; if SignAccel was never stored, GetInt returns 0
		// and accelerometer becomes zero.
		updateInputAcelVariable();
		accelerometer = Input.acceleration * PlayerPrefs.GetInt("SignAccel");
	}
	
	public void updateInputAcelVariable(){
		// Landscape screen maps LandscapeRight to -1 and LandscapeLeft to 1, other screen
		// orientations reverse this, and other device poses keep the stored sign.
		if(Screen.orientation == ScreenOrientation.Landscape){
			if(Input.deviceOrientation == DeviceOrientation.LandscapeRight){
				PlayerPrefs.SetInt("SignAccel",-1);
			} else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft){
				PlayerPrefs.SetInt("SignAccel",1);
			}
		}else {
			if(Input.deviceOrientation == DeviceOrientation.LandscapeRight){
				PlayerPrefs.SetInt("SignAccel",1);
			} else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft){
				PlayerPrefs.SetInt("SignAccel",-1);
			}
		}
	}
}
