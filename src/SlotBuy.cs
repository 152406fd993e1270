using UnityEngine;
using Tier;
using CielaSpike;

/// <summary>
/// Holds the slot's price and number; the number is the parent object's name.
/// </summary>
public class SlotBuy : MonoBehaviour {

	public int price;
    public string slotNum = "0";

	// Use this for initialization
	void Start () {
        // Overwrites the inspector default "0" with the parent's name.
        slotNum = transform.parent.name;
    }
	
	// Update is called once per frame
	void Update () {

    }
}
