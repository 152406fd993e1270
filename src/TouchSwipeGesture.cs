using UnityEngine;

/// <summary>
/// Se encarga de los movimientos de camara tactiles modo editor del cosmorama
/// </summary>
public class TouchSwipeGesture : MonoBehaviour {

	//zoom de la camar
	private EditorCamera edcam;

	//limites de... los dedos
	public float limit_x_min = 0.2f;
	public float limit_x_max = 0.8f;
	public float limit_y_min = 0.3f;
	public float limit_y_max = 1f;
	
	//posicion inicial
	private Vector2 Initialposition;
	//posicion actual
	private Vector2 pos;

	//distancia entre dedos antes
	private float oldDistanceTouches;

	// Use this for initialization
	void Start () {
		oldDistanceTouches = 0;
		edcam = GetComponent<EditorCamera>();
	}
	
	// actualizacion a intervalo fijo
	void FixedUpdate () {
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			//limites, hacemos un area de toques para que no se afecte la interaccion con la GUI
			if(touch.position.x > limit_x_min*Screen.currentResolution.width)//margen izquierdo
			{
				if(touch.position.x < limit_x_max*Screen.currentResolution.width)//margen derecho
				{
					if(touch.position.y > limit_y_min*Screen.currentResolution.height)//margen de abajo
					{
						if(touch.phase == TouchPhase.Moved)
						{
							float hor,ver;
							hor = ver = 0;
							//SWIPE MOVEMENTS
							if(Mathf.Abs(touch.deltaPosition.x) > 0.5f)
							{
								// For example, 20 px on a 1000-wide screen gives 0.02 × 500 = 10.
								// The vertical axis is inverted and scaled by 270 of the height.
								hor=(( (touch.deltaPosition.x)/Screen.currentResolution.width))*500;
							}
							if(Mathf.Abs(touch.deltaPosition.y) > 0.5f)
							{
								ver-= ((touch.deltaPosition.y/Screen.currentResolution.height))*270;
							}

							//iOS porque corre mas ràpido y tiene la pantalla mas grande :S
							if(Application.platform == RuntimePlatform.IPhonePlayer){
								edcam.updateAngles(ver/3,hor/3);
							}
							else{
								edcam.updateAngles(ver,hor);
							}
						}		
					}
				}
			}
			// A single finger cancels any pinch, so a later pinch seeds its distance again.
			oldDistanceTouches = 0;
		}
		//ZOOM CON 2 DEDOS
		else if (Input.touchCount == 2)
		{
			Touch touchZero = Input.touches[0];
			Touch touchOne = Input.touches[1];

			float distanceTouches = Vector3.Distance(touchZero.position,touchOne.position);
			if(oldDistanceTouches == 0)
				oldDistanceTouches = distanceTouches;
			
			float distance = oldDistanceTouches - distanceTouches;
			// Unlike the showroom camera, this passes the raw pixel delta without dividing by the
			// screen size.
			edcam.updateDistance(distance);
			oldDistanceTouches = distanceTouches;
		}
		else{
			oldDistanceTouches = 0;
		}
	}

}
