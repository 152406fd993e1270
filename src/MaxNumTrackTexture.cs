/*
 * Eases the ButtonScriptQuad num toward the share of maxTracks the circuit uses, clamped to 0..1,
 * closing 5% of the gap each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaxNumTrackTexture : MonoBehaviour {

	public float percentUnity = 0.037f;

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		float num = ((float) TracksManager.Instance.getCircuitSize() / (float)EditorManager.Instance.maxTracks) ;
		num = Mathf.Clamp(num, 0f, 1f);
		GetComponent<ButtonScriptQuad>().num = GetComponent<ButtonScriptQuad>().num * 0.95f + num * 0.05f;
	}
}
