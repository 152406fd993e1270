using UnityEngine;

/// <summary>
/// Se encarga de controlar los movimientos de la camara
/// </summary>
public class TouchCosmorama : MonoBehaviour {

	//Fuerzas de traccion o acceleracion
	public float swipeRetentionForce;
	public float swipeForce;
	public float zoomForce = 5.0f;

	private CameraCosmorama cc;
	private Camera c;

	//Distancia en el ultimo frame para poder hacer zoom
	private float oldDistanceTouches;
	//el target que mira la camara
	public Transform objective;
	//distancia para asegurar que pillo el frame anterior, nunca la usamos :)
	private float dist;
	//La distancia, variable por la que se multiplicara zoomForce
	private float dist2;
	//fuerza de accelerar o empujar
	private float force;
	private float force2;
	//soltado o no
	public bool released;
	//posicion del target un frame antes
	private float x;
	private float y;
	//posicion inicial
	private Vector3 startPos;
	//signo del force2
	private int sign;
	//cuando avanzar la mira en vez de hacia el frente hacia la derecha o hacia la izquierda
	private bool changeAvaliable;

	void Start () {
		c = GetComponent<Camera>();
		cc = GetComponent<CameraCosmorama>();
	}

	//actualiza la posicion de la camara, distancia y height
	void UpdateCameraView0(){
		// Idle sway made of two slow cosines, with amplitudes 0.020 and 0.035. The periods are
		// about 126 s (2π/0.05) and 12.6 s (2π/0.5).
		cc.updateAngles(Mathf.Cos(Time.time * 0.050f) * 0.020f,Mathf.Cos(Time.time * 0.50f) * 0.035f);
	}

	// actualiza con el zoom
	void UpdateCameraView1(){	
		if (Input.touchCount == 2)
		{	
			// recibimos toques
			Touch touchZero = Input.touches [0];
			Touch touchOne = Input.touches [1];

			//distancia entre toques	
			float distanceTouches = Vector3.Distance (touchZero.position, touchOne.position);

			// On the first frame of a pinch, seed the old distance with the current one so the
			// first delta is zero instead of a jump.
			if (oldDistanceTouches == 0)
				oldDistanceTouches = distanceTouches;

			float distance = oldDistanceTouches - distanceTouches;
			// Dividing by the screen width makes the zoom step independent of resolution. For
			// example, fingers closing by 108 px on a 1080-wide screen give 0.1, times zoomForce 5
			// gives 0.5, or about 0.167 on iOS. The value is positive when the fingers move
			// closer.
			distance/=Screen.currentResolution.width;
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				distance/=3;
			}
			cc.updateDistance(distance * zoomForce);

			oldDistanceTouches = distanceTouches;
		}
		else{
			// Any touch count other than two resets the pinch, so the next pinch starts fresh.
			oldDistanceTouches = 0;
		}
	}

	//actualizar
	void Update(){
		// Only state 1 allows pinch zoom. States 0 and below, and state 2, only sway.
		int state = MenuCosmorama.Instance.GetState();
		if(state == 1){
			UpdateCameraView0();
			UpdateCameraView1();
		}
		else if(state <= 0){
			UpdateCameraView0();
		}
		else if(state == 2){
			UpdateCameraView0();
		}
	}

}
