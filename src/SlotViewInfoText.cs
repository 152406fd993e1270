/*
 * Holds TextMesh references for a slot's creator, circuit and time lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotViewInfoText : MonoBehaviour {
    public TextMesh textCreator;
    public TextMesh textCircuit, textTime;
	
	// Use this for initialization
	void Start () {
	  
	}
}
