/*
 * When it starts, caches the ButtonScriptQuad found on the parent of the linked GUIQuad's
 * transform.
 */
using UnityEngine;

public class HoldScaleFeedback : MonoBehaviour {

	public Animator an;
	private ButtonScriptQuad bsq;
	public GUIQuad gQ;

	void Start () {
		bsq = gQ.transform.parent.GetComponent<ButtonScriptQuad>();
	}
	
	void Update () {
	}
}
