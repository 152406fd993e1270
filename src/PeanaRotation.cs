using UnityEngine;

/// <summary>
/// Spins a pedestal with horizontal swipes, keeps some spin after release, and slowly resumes an
/// idle spin.
/// </summary>
public class PeanaRotation : MonoBehaviour {

	public Camera GUICam;

	public	bool		detectionRestriction	=	false;

	public float minSwipeDistYUp;
	public float minSwipeDistYDown;
	public float minSwipeDistXLeft;
	public float minSwipeDistXRight;

	float vel = 30;
	float touchPosition;
	float touchPositionWorld;
	Quaternion toGo ;
	Vector3 startPosition; //Variable to see where started the touch
	public float swipeForce = 1.0f;  // How much force will be applied relative to swipe distance.
	public float swipeRecover = 1.0f; // How much will the peana move to the final position
	public float minForce = 0.5f; // How much at least will the peana move for each frame
	float releaseForce; // How much we will recover
	bool released; // Check if the player has released the touch
	public	bool	restrictionB;

	float actualMinForce;
	float timeStart = 2.0f;
	float deadZone = 0.0005f;

	// Use this for initialization
	void Start () {
		actualMinForce = minForce;
		if (GUICam == null) {
			// Falls back to the camera named "GUI Camera" when none is assigned.
			GUICam = GameObject.Find("GUI Camera").GetComponent<Camera>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0) { // Check that is at least one touch on the screen
			// Any touch resets the idle timer and removes the minimum spin, so only the finger
			// drives the rotation.
			timeStart = 0.0f;
			actualMinForce = 0.0f;
			Touch touch = Input.touches[0]; //Set touch to the first finger touch
			Vector3 touchPosition = touch.position; // We store the position of the touch on the screen
			Vector3 touchPositionWorld = GUICam.ScreenToWorldPoint(touchPosition); //We transform the screen position to world position
			Vector3 touchPositionViewport = GUICam.ScreenToViewportPoint(touchPosition); // Transform screen position to viewport point
			
			switch (touch.phase)
			{
			case TouchPhase.Began: // If is the first call storage the start position and say that the touch hasn't be released
				startPosition = touch.position;
				released = false;
				break;
			case TouchPhase.Ended: // If touch ended we say that has been released
				released = true;
				break;
			case TouchPhase.Moved: // during movement we calculate the amount to rotate
				
				restrictionB = false;
				
				// Swipes count only inside the viewport rectangle set by the four limits, in 0..1
				// viewport units.
				if((touchPositionViewport.x > minSwipeDistXLeft) && (touchPositionViewport.x < minSwipeDistXRight) && (touchPositionViewport.y > minSwipeDistYDown) && (touchPositionViewport.y < minSwipeDistYUp))
				{
					
					if(!detectionRestriction || !restrictionB)
					{
						
						
						float horizontalDifference = (touch.position.x - startPosition.x); // Calculate the difference (eje x) from start position to the touch end position
						// Normalised by screen width. For example, 108 px on a 1080-wide screen
						// gives 0.1, which rotates -0.1 degrees at swipeForce 1.
						horizontalDifference = horizontalDifference / Screen.currentResolution.width ;
						// The dead zone is about half a pixel on a 1080-wide screen and filters
						// jitter.
						if(Mathf.Abs(horizontalDifference) > deadZone) {
							transform.Rotate (transform.up, - horizontalDifference * swipeForce); // we use the force to rotate the object. We do it is this order for a more "natural" rotation
							releaseForce = - horizontalDifference * swipeForce;	// set release force to direction of horizontal distance.
						}
						// Resetting the start each move makes the difference a per-frame delta
						// rather than the whole swipe.
						startPosition = touch.position; // we update the start position
						
					} 
				}
				break;
			}
			
		} else {
			timeStart+= Time.deltaTime;
			// After 2 s with no touch, the minimum spin eases back toward minForce.
			if(timeStart > 2.0f) {
				actualMinForce = Mathf.Lerp(actualMinForce, minForce, Time.deltaTime * 0.5f);
			}
		}
		// Decays toward the minimum spin while keeping the current direction. Mathf.Sign(0) is 1,
		// so a zero force turns into a positive spin.
		releaseForce = Mathf.Lerp(releaseForce, actualMinForce * Mathf.Sign(releaseForce), Time.deltaTime * swipeRecover); // Recover the release force 
		transform.Rotate(transform.up,releaseForce);
	}
}
