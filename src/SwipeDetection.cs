/*
 * Drags movableObject with the first touch in screen-fraction units, then keeps it moving with a
 * releaseForce that decays after the finger lifts. Positions are clamped to fixed limits. In
 * button mode the object is not moved; the stored positions of its ButtonScript children are
 * shifted and clamped to Galeria slot bounds instead. PCTEST replaces touch with the mouse:
 * holding the button on either screen half sets a constant force. Moves outside a viewport
 * rectangle zero the force and, with detectionRestriction set, are ignored.
 */
using UnityEngine;
using ShowroomUI;

public class SwipeDetection : MonoBehaviour
{
		public bool isButtonScript;
		public bool PCTEST=false;
		public Camera GUICam;
		public bool detectionRestriction;
		public bool movableHorizontal;
		public bool movableVertical;
		public float limit1H;
		public float limit2H;
		public float limit1V;
		public float limit2V;

		public Transform movableObject;
		/// <summary>
		/// These four bounds are compared with viewport coordinates (0 to 1) of the touch and form
		/// the accepted rectangle.
		/// </summary>
		public float minSwipeDistYUp;
		public float minSwipeDistYDown;
		public float minSwipeDistXLeft;
		public float minSwipeDistXRight;
		public float forcePcTest=0.005f;
		public float swipeForce=1;


		/// <summary>
		/// Decay rate of releaseForce: each frame it is lerped toward 0 by deltaTime ×
		/// swipeRecover.
		/// </summary>
		public float swipeRecover = 1;

		private float touchPosition;
		private float touchPositionWorld;
		private Vector3 toGo;
		private Vector3 startPosition;


		/// <summary>
		/// Per-frame shift applied while coasting. It is set from the last drag delta, or from
		/// forcePcTest in PCTEST mode.
		/// </summary>
		private float releaseForce;
		private bool released;

		public bool restrictionB;

		void Start ()
		{
				if (GUICam == null) {
						// Without an assigned camera, a scene object named "GUI Camera" must
						// exist.
						GUICam = (GameObject.Find ("GUI Camera")).GetComponent<Camera> ();
				}
		}

		void Update ()
		{


				if (PCTEST) {
						if (Input.GetMouseButton (0)) {
			
								Vector3 mousePos = Input.mousePosition;
			
								// The left half of the screen pushes negative, the right half
								// positive.
								if (mousePos.x < Screen.width / 2) {
										releaseForce = -forcePcTest;
								} else {
										releaseForce = forcePcTest;
								}
						}
				} else {
						if (Input.touchCount > 0) {
								Touch touch = Input.touches [0]; 
								Vector3 touchPos = touch.position;
								Vector3 touchPosWorld = GUICam.ScreenToWorldPoint (touchPos);
								Vector3 touchPosViewpoint = GUICam.ScreenToViewportPoint (touchPos);
				
								switch (touch.phase) {
						
								case (TouchPhase.Began):
										// startPosition is reset on every move as well, so each
										// Moved phase applies only the delta since the previous
										// frame.
										startPosition = touch.position;
										released = false;
										break;
										
								case (TouchPhase.Ended):
										released = true;
										break;
					
								case (TouchPhase.Moved):
										restrictionB = false;
										// restrictionB is recomputed on each move, so a touch that
										// re-enters the rectangle can drag again.
										if (touchPosViewpoint.x < minSwipeDistXLeft || touchPosViewpoint.x > minSwipeDistXRight || touchPosViewpoint.y < minSwipeDistYDown || touchPosViewpoint.y > minSwipeDistYUp) {
												restrictionB = true;
												releaseForce = 0;
										}
										if (movableVertical) {
												if (!detectionRestriction || !restrictionB) {
														toGo = movableObject.position;
														float swipeDistanceVertical = touch.position.y - startPosition.y;
							
														// convert to normalized unit (percentage of screen)
														float swipeValueVertical = swipeDistanceVertical / Screen.currentResolution.height;

														// Example: a 54-pixel drag on a 1080-pixel-high
														// resolution adds 0.05 world units.
														toGo.y += swipeValueVertical;
														startPosition = touch.position;
							
														movableObject.position = toGo;
														// The momentum equals the last frame's delta scaled
														// by swipeForce, so a fast final flick coasts
														// farther.
														releaseForce = swipeValueVertical * swipeForce;
												}
										}
					
					
										if (movableHorizontal) {
												if (!detectionRestriction || !restrictionB) {
						
														toGo = movableObject.position;
														float swipeDistanceHorizontal = touch.position.x - startPosition.x;
						
														// convert to normalized unit (percentage of screen)
														float swipeValueHorizontal = swipeDistanceHorizontal / Screen.currentResolution.width;
						
														toGo.x += swipeValueHorizontal;
														startPosition = touch.position;
						
							
														if (!isButtonScript) {
																movableObject.position = toGo;
														} else {
																// In button mode each child holding a ButtonScript
																// shifts its stored position by the same amount.
																foreach (Transform obj in movableObject.transform) {
																		if(obj.GetComponent<ButtonScript>()){
																				ButtonScript bs = obj.GetComponent<ButtonScript>();
																				toGo = new Vector3(bs.position.x,bs.position.y,0);
																				toGo.x += swipeValueHorizontal;
																				bs.position = new Vector2(toGo.x,toGo.y);
																		}
																}

														}

														
														releaseForce = swipeValueHorizontal * swipeForce;
												}
										}
				
										break;
					
		
								}
						}
				}
				if (movableHorizontal) {
						// In PCTEST mode the coasting runs every frame, even while the button is
						// held.
						if (released || PCTEST) {
								// Example: with swipeRecover 1 at 60 fps, the force shrinks by
								// about 1.7% per frame.
								releaseForce = Mathf.Lerp (releaseForce, 0, Time.deltaTime * swipeRecover);
								if (!isButtonScript) {
										movableObject.position += new Vector3 (releaseForce, 0, 0);
								} else {
										foreach (Transform obj in movableObject.transform) {
												if (obj.GetComponent<ButtonScript> ()) {
														ButtonScript bs = obj.GetComponent<ButtonScript>();
														bs.position += new Vector2 (releaseForce, 0);

												}
										}
								}


			
						}
						if (isButtonScript) {
							Galeria scv = this.GetComponent<Galeria>();

							int counter=0; 
							foreach(Transform obj in movableObject.transform){
								if (obj.GetComponent<ButtonScript> ()) {
									// Counter is the index among ButtonScript children, but
									// childCount counts all children. Example: 8 children,
									// distBetween 0.2, counter 0 allows x from initialPos.x - 0.65
									// up to initialPos.x.
									if(obj.GetComponent<ButtonScript>().position.x> scv.initialPos.x+counter*scv.distBetween ){
										obj.GetComponent<ButtonScript>().position.x = scv.initialPos.x+counter*scv.distBetween;
										
									}else if(obj.GetComponent<ButtonScript>().position.x< scv.initialPos.x - 0.05f - (movableObject.transform.childCount-5-counter)*scv.distBetween ){
										obj.GetComponent<ButtonScript>().position.x = scv.initialPos.x- 0.05f - (movableObject.transform.childCount-5-counter)*scv.distBetween ;
										
									}
									counter++;
								}
							}
							
						}else{
							// limit1H is the upper bound and limit2H the lower; at most one clamp
							// applies per frame.
							if (movableObject.position.x > limit1H) {
								movableObject.position = new Vector3 (limit1H, movableObject.position.y, movableObject.position.z);
							
							} else if (movableObject.position.x < limit2H) {
								movableObject.position = new Vector3 (limit2H, movableObject.position.y, movableObject.position.z);
							
							}
						}


				}
				if (movableVertical) {
						if (released || PCTEST) {
								releaseForce = Mathf.Lerp (releaseForce, 0, Time.deltaTime * swipeRecover);
								movableObject.position += new Vector3 (0, releaseForce, 0);
						}
						// Vertical clamp: limit1V is the upper bound and limit2V the lower.
						if (movableObject.position.y > limit1V) {
								movableObject.position = new Vector3 (movableObject.position.x, limit1V, movableObject.position.z);
							
						} else if (movableObject.position.y < limit2V) {
								movableObject.position = new Vector3 (movableObject.position.x, limit2V, movableObject.position.z);
							
						}
				}
		}
}
