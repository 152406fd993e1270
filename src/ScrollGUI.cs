/*
 * Lays out ButtonScriptQuad entries in a vertical column offset by one scrollValue, which is
 * clamped between 0 and maxScrollValue. UpdateScrollInfo must run after entries or separation
 * change, because it derives elementsOnScreen and maxScrollValue. Each FixedUpdate resizes the
 * orthographic camera, places entries, and then applies touch swipes inside the camera viewport or
 * decaying inertia. It can also ease toward the target_scrollValue set by SetFocusOn.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class ScrollGUI : MonoBehaviour{
	public Camera cam;
	public float separation;
	public Vector2 startPosition;

	public float scrollValue;

	public ButtonScriptQuad prefab;

	float originalHeight = 720;


	//Internal
	public List<ButtonScriptQuad> entries;
	float elementsOnScreen;
	public float maxScrollValue;
	bool verticalScroll = true;
	bool horizontalScroll;
	public bool moveToTarget = true;
	public float target_scrollValue;

	void Awake(){
		cam = transform.GetComponent<Camera>();
	}

	void Start () {

	}
	
	public void Clear(){
		if(entries != null){
			for(int i = entries.Count - 1; i>=0; i--){
				Destroy(entries[i].gameObject);
			}
			entries.Clear();
		}
	}

	public void UpdateScrollInfo(){
		// With separation 0.25, 4 entries fit; 10 entries give (10-4)*0.25 = 1.5, and fewer
		// entries than fit clamp to 0.
		elementsOnScreen = 1.0f/separation;
		maxScrollValue = (entries.Count - Mathf.RoundToInt(elementsOnScreen))*separation;
		maxScrollValue = Mathf.Clamp(maxScrollValue, 0,Mathf.Infinity);

	}

	public void SetFocusOn(int pos, bool inmediate = false){
		// Places the focused entry in the last visible slot: pos 7 with 4 on screen becomes 4,
		// giving target 1.0.
		pos = pos + 1 - Mathf.RoundToInt(elementsOnScreen);

		target_scrollValue = separation*pos;
		target_scrollValue = Mathf.Clamp(target_scrollValue, 0,maxScrollValue);
			
		if(inmediate == true)
			scrollValue = target_scrollValue;
		else 
			moveToTarget = true; 

	}
	
	public void SetFocusOnMaxScroll(){
		scrollValue = maxScrollValue;
	}

	void UpdateSize(){
		// Half of 720 scaled by the viewport height fraction; for example, rect height 0.5 gives
		// size 180.
		float height = originalHeight * cam.rect.height / 2.0f;
		cam.orthographicSize = height;
	}

	void FixedUpdate (){
		UpdateSize();

		for(int i = 0; i < entries.Count; i++){
			if(verticalScroll == true){
				// Entry i sits separation*i below startPosition.y, raised by scrollValue.
				entries[i].position.y = startPosition.y + scrollValue - separation*i;			
			}

		}

		scrollValue = Mathf.Clamp(scrollValue, 0 ,maxScrollValue);
		DetectSwipes();


		if(moveToTarget == true){
			// Eases by a deltaTime fraction each step until a swipe clears moveToTarget.
			scrollValue = Mathf.Lerp(scrollValue, target_scrollValue, Time.deltaTime);
		}

	}

	void AddScrollValue(Vector2 val){
		if(verticalScroll == true){
			scrollValue = Mathf.Clamp(scrollValue + val.y, 0 ,maxScrollValue);
		}
		else if(horizontalScroll == true){
			scrollValue = Mathf.Clamp(scrollValue + val.x, 0 ,maxScrollValue);
		}

	}

	public void AddEntrie(ButtonScriptQuad entry){
		entries.Add(entry);
	}

	Vector2 prevPos;
	Vector2 velocity;

	void DetectSwipes(){
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			
			
			switch (touch.phase){
			case TouchPhase.Began:
				prevPos = touch.position;
				break;
			case TouchPhase.Moved:


				float val = (touch.position.y - prevPos.y);

				prevPos = touch.position;

				// Converts to viewport fractions so it can be compared with cam.rect.
				Vector2 touchScreenPosition = new Vector2(touch.position.x/Screen.width, touch.position.y/Screen.height);

				if(touchScreenPosition.x > cam.rect.x){
					if(touchScreenPosition.x < (cam.rect.x+cam.rect.width)){

						if(touchScreenPosition.y > cam.rect.y){
							if(touchScreenPosition.y < (cam.rect.y+cam.rect.height)){
								moveToTarget = false;


								// Drag pixels over viewport pixel height, times the visible span,
								// so a full-height drag scrolls about separation*elementsOnScreen.
								Vector2 newPos =  new Vector2(0, (val/(cam.rect.height*Screen.height)));

								newPos.y *= separation * elementsOnScreen; 

								AddScrollValue(newPos);
								velocity  = newPos;


							}

						}

					}

				}



				break;
			}
			
			
			

		}
		else {
			// With no touch, the last swipe delta decays toward zero while still scrolling, which
			// gives inertia.
			velocity = Vector2.Lerp(velocity, new Vector2(0,0), Time.deltaTime * 5);
			AddScrollValue(velocity);
		}
	}
	

}
