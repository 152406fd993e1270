/*
 * Moves the camera in an orbit around a target. The angles and distance come from the base class.
 * Each frame the camera first applies touch input: a one-finger drag changes the angles and a
 * two-finger pinch changes the distance. It then adds a small cosine sway to the angles and eases
 * its rotation and position toward the orbit point. The field oldDistanceTouches holds the pinch
 * spacing between frames. It is reset to 0 whenever a pinch is not in progress.
 */
using UnityEngine;

public class CameraSlots : SlotViewCamera
{
    public Transform look;
    public Vector3 actualPosToLook;
    /// <summary>
    /// A drag across the full screen width gives a horizontal angle change of this value.
    /// fuerzaRotacionV works the same way over the full screen height.
    /// </summary>
    public float fuerzaRotacionH = 500;
    public float fuerzaRotacionV = 150;
    public float rightOffset = 0;
    /// <summary>
    /// Finger spacing from the previous pinch frame; 0 means no pinch is in progress.
    /// </summary>
    float oldDistanceTouches;
	
    public bool zoom = true;
    public bool touchMove = true;

    public override void Update()
    {
		UpdateCameraView1();

        // Sway is added every frame and is not scaled by deltaTime. The horizontal term has
        // amplitude 0.035 and a period of about 12.6 s; the vertical term has amplitude 0.02 and a
        // period of about 9 s.
        updateAngles(Mathf.Cos(Time.time * 0.7f) * 0.02f, Mathf.Cos(Time.time * 0.5f) * 0.035f);

        Vector3 targetPos = updateTarget();
		
		// Rotation built from the current Euler angles
		Quaternion rot = Quaternion.Euler(verticalAngle, horizontalAngle, 0);
		// The offset points backwards along Z, so after rotation the camera sits behind the
		// target.
		Vector3 toPos =  new Vector3(0,0, -distance); // Vector we want to rotate
		// Rotate the offset vector by the quaternion
		toPos = rot * toPos;
		
		// Rotation that looks at the target
		Quaternion toRotationLookAt = Quaternion.LookRotation(targetPos-transform.position, Vector3.up);
		// The look direction is taken from the current position, not the destination. A factor of
		// deltaTime*3 eases the rotation, which is about 0.05 per frame at 60 fps.
		transform.rotation = Quaternion.Slerp(transform.rotation, toRotationLookAt, Time.deltaTime * 3f);
		
		// Position at the given distance from the target
		Vector3 toObj = targetPos + toPos;
        // The side shift uses the camera's current right axis, so it follows the rotation that was
        // just applied.
        toObj += transform.right * rightOffset;
		// Smooth the movement
        transform.position = Vector3.Lerp(transform.position, toObj, Time.deltaTime * 2f);

    }   

	//Touch move
    void UpdateCameraView1()
    {
        if (touchMove && Input.touchCount == 1)
        {
            Touch oTouch = Input.touches[0];

            if (oTouch.position.x > 0 * Screen.width && oTouch.position.x < 1 * Screen.width)
            {
                if (oTouch.position.y > 0 * Screen.height)
                {
                    if (oTouch.phase == TouchPhase.Moved)
                    {
                        float angleH = 0;
                        float angleV = 0;

                        // Deltas of 0.5 pixels or less are ignored on each axis.
                        if (Mathf.Abs(oTouch.deltaPosition.x) > 0.5f)
                        {
                            // Example: a 20-pixel drag on a 1000-pixel-wide screen gives 0.02 *
                            // 500 = 10.
                            angleH = (oTouch.deltaPosition.x / Screen.width) * fuerzaRotacionH;
                        }

                        if (Mathf.Abs(oTouch.deltaPosition.y) > 0.5f)
                        {
                            // The sign is negated, so dragging upward gives a negative vertical
                            // change.
                            angleV = -(oTouch.deltaPosition.y / Screen.height) * fuerzaRotacionV;
                        }

                        updateAngles(angleV, angleH);
                    }
                }
            }

            // Resetting here means a pinch that starts after a drag is not compared with a stale
            // spacing.
            oldDistanceTouches = 0;

        }
        else if (zoom && Input.touchCount == 2)
        {
            Touch oTouchA = Input.touches[0];
            Touch oTouchB = Input.touches[1];

            float distanceTouches = Vector3.Distance(oTouchA.position, oTouchB.position);

            // On the first pinch frame the stored spacing is set to the current one, so the change
            // is 0.
            if (oldDistanceTouches == 0)
            {
                oldDistanceTouches = distanceTouches;
            }

            // The difference is positive when the fingers close. Example: spacing going from 200
            // to 180 gives 20 * 3 = 60 passed to updateDistance.
            float dif = oldDistanceTouches - distanceTouches;

            updateDistance(dif * 3f);

            oldDistanceTouches = distanceTouches;

        }else{
            
			oldDistanceTouches = 0;
        
		}



    }
   
}
