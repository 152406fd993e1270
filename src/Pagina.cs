/*
 * Shows a set of pages one at a time and moves between them with horizontal swipes of the first
 * touch. Each frame the page at index i fades in, grows toward scale 1 and slides back to the home
 * position captured in Awake. Every other page fades out, shrinks toward scaleFrom and, during a
 * transition, drifts separationFrom to one side. A Moved phase records the swipe direction, and
 * the Ended phase then advances i, wrapping at both ends. The ended flag blocks reading a new
 * direction until an outgoing page reaches zero alpha.
 */
using UnityEngine;

public class Pagina : MonoBehaviour {
	
	public ButtonScriptQuad[] paginas;
	public Camera GUICam;

	/// <summary>
	/// These are viewport bounds (0 to 1) for where a swipe may start, and a start outside them is
	/// ignored. With the default zeros, almost every start lies outside, so they must be set in the
	/// Inspector.
	/// </summary>
	public float minSwipeDistYUp = 0;
	public float minSwipeDistYDown = 0;
	public float minSwipeDistXLeft = 0;
	public float minSwipeDistXRight = 0;
	
	public Vector2[] positonsPaginas;
	
	private Vector2 startPos;
	public int i = 0;
	private bool moveLeft = false;
	private bool moveRight = false;
	private bool movingLeft = false;
	private bool movingRight = false;
	private bool avaliable = false;

	public float scaleFrom = 0.7f;
	public float separationFrom = 0.1f;
	public float velocityAlpha = 1f;
	public float velocityMove = 1f;
	public float velocityScale = 1f;
	
	/// <summary>
	/// True when no page transition is running; a new swipe direction is only read while it is
	/// true.
	/// </summary>
	private bool ended = true;
	
	
	void Awake(){
		// Home positions are copied from the pages at Awake, and the current page is lerped back
		// toward its home.
		positonsPaginas = new Vector2[paginas.Length];
		for(int i = 0; i < positonsPaginas.Length; i++){
			positonsPaginas[i] = paginas[i].position;
		}
	}
	
	void Update () {
		for(int i = 0; i < paginas.Length; i++){
			if(i == this.i){
				if(paginas[i].alpha < 1f){
					paginas[i].alpha += (Time.deltaTime*velocityAlpha);
				}
				if(paginas[i].scaleFactor != 1f){
					// A Lerp with t = deltaTime*velocityScale closes part of the gap each frame;
					// for example, at 60 fps and velocity 1 it closes about 1/60 of the gap per
					// frame.
					paginas[i].scaleFactor = Mathf.Lerp(paginas[i].scaleFactor, 1f, (Time.deltaTime*velocityScale));
				}
				// Taken together, the two comparisons mean x differs from home x, so the page only
				// slides while it is off its home column.
				if(paginas[i].position.x > positonsPaginas[i].x || paginas[i].position.x < positonsPaginas[i].x){
					paginas[i].position = Vector2.Lerp(paginas[i].position, positonsPaginas[i], (Time.deltaTime*velocityMove));
				}
			}
			else{
				if(paginas[i].alpha > 0f){
					paginas[i].alpha -= (Time.deltaTime*velocityAlpha);
				}
				if(paginas[i].scaleFactor > scaleFrom){
					paginas[i].scaleFactor -= (Time.deltaTime*velocityScale);
				}
				// On a right swipe, outgoing pages drift right of home, up to separationFrom away.
				// The transition counts as ended once any of them reaches zero alpha.
				if(movingRight && !ended){
					if(paginas[i].position.x < positonsPaginas[i].x+separationFrom){
						paginas[i].position = Vector2.Lerp(paginas[i].position, positonsPaginas[i] + new Vector2(separationFrom, 0f), (Time.deltaTime*velocityMove));
					}
					if(paginas[i].alpha <= 0f){
						ended = true;
					}
				}
				else if(movingLeft && !ended){
					if(paginas[i].position.x > positonsPaginas[i].x-separationFrom){
						paginas[i].position = Vector2.Lerp(paginas[i].position, positonsPaginas[i] - new Vector2(separationFrom, 0f), (Time.deltaTime*velocityMove));
					}
					if(paginas[i].alpha <= 0f){
						ended = true;
					}
				}
			}
		}
		if(Input.touchCount > 0){
			Touch touch = Input.touches[0];
			Vector3 fingerCurrentPos = touch.position;
			// Viewport coordinates keep the swipe bounds independent of screen resolution.
			fingerCurrentPos = GUICam.ScreenToViewportPoint(fingerCurrentPos);
			switch(touch.phase){
			case TouchPhase.Began:
				startPos = fingerCurrentPos;
				break;
			// A resting finger resets the start point, so only movement after the pause decides
			// the direction.
			case TouchPhase.Stationary:
				startPos = fingerCurrentPos;
				break;
			case TouchPhase.Ended:
				if(avaliable){
					if(moveLeft){
						// The leaving page drops to 0.8 alpha, and the new page enters at half
						// scale and zero alpha, shifted right by separationFrom. For example, with
						// 3 pages and i = 0, a left swipe wraps i to 2.
						paginas[i].alpha = 0.8f;
						if(i > 0){
							i--;
						}
						else{
							i = paginas.Length-1;
						}
						paginas[i].position = positonsPaginas[i] + new Vector2(separationFrom, 0f);
						moveLeft = false;
						paginas[i].scaleFactor = 0.5f;
						paginas[i].alpha = 0f;
					}
					else if(moveRight){
						paginas[i].alpha = 0.8f;
						if(i < paginas.Length-1){
							i++;
						}
						else{
							i = 0;
						}
						// Mirrors the left case: the new page enters from the left, and i wraps
						// from the last page back to 0.
						paginas[i].position = positonsPaginas[i] - new Vector2(separationFrom, 0f);
						moveRight = false;
						paginas[i].scaleFactor = 0.5f;
						paginas[i].alpha = 0f;
					}
				}
				if(avaliable){
					ended = false;
				}
				break;
			case TouchPhase.Moved:
				if(ended){
					bool isSwipe = false;
					if(startPos.x < minSwipeDistXLeft || 
					   startPos.x > minSwipeDistXRight || 
					   startPos.y < minSwipeDistYDown ||
					   startPos.y > minSwipeDistYUp){
						isSwipe = true;
					}
					
					if(!isSwipe){
						float xToTarget = fingerCurrentPos.x - startPos.x;
						// Only the sign of the horizontal travel counts, so any nonzero distance,
						// however small, sets a direction.
						if(xToTarget != 0){
							float signeToTarget = Mathf.Sign(xToTarget);
							if(signeToTarget < 0){
								moveLeft = true;
								movingLeft = true;
								movingRight = false;
								avaliable = true;
							}
							else if(signeToTarget > 0){
								moveRight = true;
								movingRight = true;
								movingLeft = false;
								avaliable = true;
							}
						}
					}
				}

				break;
			}
		}
	}
}
