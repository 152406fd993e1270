/*
 * Turns touches on four on-screen pads into the button flags of player 0's CarSimpleController.
 * Each frame the flags are cleared and then set again by raycasting every touch, converted through
 * the GUI camera, against the pads' 2D colliders, so a released finger drops its button on the
 * next frame. The pad graphics are hidden for three named gamepads, and the accelerate pad is also
 * hidden when automatic acceleration is on. Only renderers are toggled, so the colliders still
 * take touches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllersPads : MonoBehaviour {
    public CarSimpleController csc;

    public Collider2D gq_acel;
    public Collider2D gq_brake;
    public Collider2D gq_left;
    public Collider2D gq_right;

    Camera guicam;

    void Start()
    {
        // Each pad's collider sits on the first child of a named object under VerticalButtons or
        // HorizontalButtons.
        gq_acel = transform.FindChild("VerticalButtons").FindChild("AcelerateTouchPad").GetChild(0).GetComponent<Collider2D>();
        gq_brake = transform.FindChild("VerticalButtons").transform.FindChild("BrakeTouchPad").GetChild(0).GetComponent<Collider2D>();
        gq_left = transform.FindChild("HorizontalButtons").transform.FindChild("LeftTouchPad").GetChild(0).GetComponent<Collider2D>();
        gq_right = transform.FindChild("HorizontalButtons").transform.FindChild("RightTouchPad").GetChild(0).GetComponent<Collider2D>();

        guicam = gq_acel.transform.GetComponent<GUIQuad>().guicam;
    }

    // Update is called once per frame
    void Update () {

        // Visibility is handled before the controller lookup below, so it starts updating on the
        // frame after csc is first found.
        if (csc != null)
        {
            UpdateControlInput input = csc.GetComponent<UpdateControlInput>();
            if (input.GamepadName == "小米蓝牙手柄" || input.GamepadName == "Mad Catz Micro C.T.R.L.R" || input.GamepadName == "SteelSeries Stratus XL")
            {
                gq_acel.gameObject.GetComponent<Renderer>().enabled = false;
                gq_brake.gameObject.GetComponent<Renderer>().enabled = false;
                gq_left.gameObject.GetComponent<Renderer>().enabled = false;
                gq_right.gameObject.GetComponent<Renderer>().enabled = false;
            }
            else
            {
                gq_acel.gameObject.GetComponent<Renderer>().enabled = true;
                gq_brake.gameObject.GetComponent<Renderer>().enabled = true;
                gq_left.gameObject.GetComponent<Renderer>().enabled = true;
                gq_right.gameObject.GetComponent<Renderer>().enabled = true;

                if (csc.AutoAcel)
                {
                    gq_acel.gameObject.GetComponent<Renderer>().enabled = false;
                }
                else
                {
                    gq_acel.gameObject.GetComponent<Renderer>().enabled = true;
                }
            }
            
        }
		
        // csc is looked up lazily from racer 0 once any racer exists.
        if (RacerManager.Instance.racers.Count > 0 && !csc)
        {
            csc = RacerManager.Instance.getRacer(0).getVehicle().GetComponent<CarSimpleController>();
        }

        if (!csc)
            return;

        csc.acelerateButton = csc.brakeButton = csc.leftButton = csc.rightButton = false;

        if (Input.touchCount > 0)
        {
			foreach (Touch t in Input.touches) {
				// A zero direction makes the raycast a point test at the touch position.
				var hitInformation = Physics2D.Raycast (guicam.ScreenToWorldPoint (t.position), Vector2.zero);
				// Within one touch, accelerate and brake exclude each other, as do left and right,
				// but one touch can set one of each pair and several touches add up. Accelerate is
				// ignored when AutoAcel is on.
				if (hitInformation.collider == gq_acel) {
					if (!csc.AutoAcel)
						SetAceleration ();	
				} else if (hitInformation.collider == gq_brake) {
					SetBrake ();
				}
				
				if (hitInformation.collider == gq_left) {
					SetLeft ();
				} else if (hitInformation.collider == gq_right) {
					SetRight ();
				}
			}
        }
    }

    void SetAceleration()
    {
        csc.acelerateButton = true;
    }

    void SetBrake()
    {
        csc.brakeButton = true;
    }

    void SetLeft()
    {
        csc.leftButton = true;
    }

    void SetRight()
    {
        csc.rightButton = true;
    }
}
