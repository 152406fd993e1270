/*
 * Turns a single-finger horizontal drag into a scroll offset for the cosmorama camera while the
 * menu is in its world state. Each frame, Update reads the camera's despX, adds what GetInput
 * returns and writes the sum back. Touches that hit a 2D collider seen by the GUI camera, or that
 * fall outside the allowed x range, add nothing. BlockSwipeTouch can turn all input off.
 */
using UnityEngine;

public class SwipeDetectionCosmorama : MonoBehaviour {
    public CameraCosmorama cam;

    public float force = 1;

    Camera guicam;
    MenuCosmorama cosmo;

    float acel;
    bool blocked;
    Vector3 startPosition;

    bool released;

    public float minSwipeDistX;

    public float maxSwipeDistX = 10000;


    public void BlockSwipeTouch(bool b) {
        this.blocked = b;
    }

    // Use this for initialization
    void Start () {
        cosmo = MenuCosmorama.Instance;
        guicam = GameObject.Find ("GUI Camera").GetComponent<Camera> ();
    }
    
    // Update is called once per frame
    void Update () {
        if (cosmo.state == MenuCosmorama.CosmoramaState.WORLD) {
            float despY = cam.transform.GetComponent<CameraCosmorama> ().despX;
            despY += GetInput ();
            cam.transform.GetComponent<CameraCosmorama> ().despX= despY;
        }
    }

    float GetInput ()
    {
        float despY = 0;

        if (blocked)
            return 0;

        if (Input.touchCount == 1) {
            Touch touch = Input.touches [0];
            Vector3 tp = touch.position;
            Ray ray = guicam.ScreenPointToRay(tp);
            // A touch over any GUI collider is left to that element and does not scroll.
            if (Physics2D.GetRayIntersection(ray,Mathf.Infinity).collider != null)
                return 0;
            if( (tp.x>=minSwipeDistX && tp.x<=maxSwipeDistX))
                switch (touch.phase) {
                    case TouchPhase.Began:
                        startPosition = tp;
                        released = false;
                        break;
                    case TouchPhase.Ended:
                        released = true;
                        break;
                    case TouchPhase.Moved:
                        // The step is the drag's x change as a fraction of screen width, scaled by
                        // frame time and force, and negated so that a leftward drag increases
                        // despX. iPhone builds use a third of the force.
                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                            return -touch.deltaPosition.x / Screen.currentResolution.width * Time.deltaTime * force/3;
                        else
                            return -touch.deltaPosition.x / Screen.currentResolution.width * Time.deltaTime * force;
               
                }

        }
        return despY;

    }
        

}
