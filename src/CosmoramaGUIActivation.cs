/*
 * Deactivates every direct child of this object as soon as it awakes.
 */
using UnityEngine;

public class CosmoramaGUIActivation : MonoBehaviour {

	void Awake () {
		foreach(Transform child in transform){
			child.gameObject.SetActive(false);
		}
	}
}
