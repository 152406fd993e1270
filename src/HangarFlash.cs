/*
 * Drives a flash quad for an engine glow that always faces the camera. Each frame it copies the
 * camera's rotation and sets the alpha of its material's "_DarksValue" color. That alpha depends
 * on how directly the parent faces the camera, a slow fade-in, and a fade-out while anything
 * blocks the line to the camera. An optional LensFlare dims along with it. In the "RacingGame"
 * scene on a car, the quad also stretches with speed or turbo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HangarFlash : MonoBehaviour {

	private Transform parent;
	private Camera cam;
	private float fadeIn;
	private float fadeOut;
	public LensFlare flare;
	
	public float maxvalFlare;

	private Color colorFlash;

	private string actualScene=string.Empty;

	public Vector3 originalScale;

	private CarSimpleController csc;
	private Rigidbody rb;
	public float scaleStateMinX=0.3f;
	public float scaleStateMinY=1f;
	public float scaleStateMaxX=0.7f;
	public float scaleStateMaxY=1.5f;

	public float scaleStateTurboX=2.5f;
	public float scaleStateTurboY=0.28f;

	void Awake(){
		parent=transform.parent;
		if(flare)
		{
			// The brightness set in the inspector becomes the maximum that Update scales down
			// from.
			maxvalFlare=flare.brightness;
		}
	}
	
	void Start () {
		cam=Camera.main;
		StartFade();

		actualScene=SceneManager.GetActiveScene().name;

		if(actualScene=="RacingGame" && transform.root.GetComponent<CarSimpleController>()!=null)
		{
			csc=transform.root.GetComponent<CarSimpleController>();
			rb=transform.root.GetComponent<Rigidbody>();
			originalScale=transform.localScale;
		}
	}
	
	public void StartFade()
	{
		fadeIn=0;
		fadeOut=1;
		// The tint comes from an RGBProfiles component four levels up the hierarchy, which must
		// exist.
		colorFlash=transform.parent.parent.parent.parent.GetComponent<RGBProfiles>().getPropulsorColor();
	}

	void Update () {
		if(cam)
		{
			// The value is 1 when the parent faces the camera directly; clamping turns facing-away
			// values into 0.
			float dot=Vector3.Dot(parent.forward, -cam.transform.forward);
			
			dot=Mathf.Clamp01(dot);
			// Any collider on the segment to the camera counts as blocking. fadeOut changes by 5
			// per second, so a full fade takes 0.2 seconds.
			RaycastHit[] Hits = Physics.RaycastAll(parent.position, cam.transform.position-parent.position, Vector3.Distance(parent.position, cam.transform.position));
			if(Hits.Length>0)
			{
				fadeOut=fadeOut>0?fadeOut-Time.deltaTime*5:0;
			}
			else
			{
				fadeOut=fadeOut<1?fadeOut+Time.deltaTime*5:1;
			}
			
			fadeIn=fadeIn<3?fadeIn+Time.deltaTime*1.0f:3;
			
			transform.rotation=cam.transform.rotation;
			
			Color c=transform.GetComponent<MeshRenderer>().material.GetColor("_DarksValue");
			c.r=colorFlash.r;
			c.g=colorFlash.g;
			c.b=colorFlash.b;
			
			// fadeIn reaches 3 after three seconds, so alpha can go above 1. For example, dot 0.8
			// with fadeIn 3 and fadeOut 1 gives 0.512 × 3 = 1.536.
			c.a=dot*dot*dot*fadeIn*fadeOut;
			
			transform.GetComponent<MeshRenderer>().material.SetColor("_DarksValue", c);
					
			if(flare)
			{
				flare.brightness=c.a*maxvalFlare;
			}



			if(actualScene=="RacingGame" && transform.root.GetComponent<CarSimpleController>()!=null)
			{
				Vector3 scl=transform.localScale;

				// With turbo or b360 active and getV_A nonzero, the quad widens to 2.5 times its
				// width and flattens to 0.28 times its height.
				if((csc.bInTurbo || csc.b360) && csc.getV_A()!=0f)
				{
					scl.x=Mathf.Lerp(scl.x,originalScale.x*scaleStateTurboX,Time.deltaTime*5);
					scl.y=Mathf.Lerp(scl.y,originalScale.y*scaleStateTurboY,Time.deltaTime*5);
				}
				else
				{
					// Speed divided by maxSpeed blends between the min and max factors, and the
					// result is clamped to that range. At half speed with the default values, x
					// becomes 0.5 and y becomes 1.25 times the original scale.
					float newX= Mathf.Clamp(originalScale.x*(scaleStateMinX+((rb.velocity.magnitude/csc.maxSpeed)*(scaleStateMaxX-scaleStateMinX))),scaleStateMinX*originalScale.x,scaleStateMaxX*originalScale.x);
					float newY= Mathf.Clamp(originalScale.y*(scaleStateMinY+((rb.velocity.magnitude/csc.maxSpeed)*(scaleStateMaxY-scaleStateMinY))),scaleStateMinY*originalScale.y,scaleStateMaxY*originalScale.y);
					
					scl.x=Mathf.Lerp(scl.x,newX,Time.deltaTime*5);
					scl.y=Mathf.Lerp(scl.y,newY,Time.deltaTime*5);
				}

				transform.localScale=scl;
			}
		}
	}
	
}
