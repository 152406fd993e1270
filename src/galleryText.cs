/*
 * Each GUI pass places this object's GUIText at the parent ButtonScript's position scaled to
 * screen pixels, offset by parts of the parent's rect size.
 */
using UnityEngine;

public class galleryText : MonoBehaviour {
	
	private ButtonScript parent;
	
	// Use this for initialization
	void Start () {
		parent = (ButtonScript) transform.parent.GetComponent<ButtonScript>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		Vector3 _pos = new Vector3(parent.position.x, parent.position.y,0f);
		Vector2 _posTrans = (Vector2)_pos;

		// Example on an 800x600 screen with position (0.5,0.5) and a 100x50 rect: the offset is
		// (400+30, 300−14) = (430, 286).
		_posTrans.x*= Screen.width;
		_posTrans.x += 0.3f * parent.rect.width;
		_posTrans.y *= Screen.height;
		_posTrans.y -= 0.28f * parent.rect.height;
		
		GetComponent<GUIText>().pixelOffset = _posTrans;
	}
}
