using UnityEngine;

/// <summary>
/// Retags at Start, so Suspension treats this object as a drivable surface.
/// </summary>
public class TagAssign : MonoBehaviour {
	public string tagToAssign="Ice";
	// Use this for initialization
	void Start () {
		gameObject.tag = tagToAssign;
	}

}
