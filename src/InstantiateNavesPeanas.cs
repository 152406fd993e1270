/*
 * On Start, starts the NaveSelectionManager and then instantiates the selection into the transform
 * of the first entry in peanas.
 */
using UnityEngine;

public class InstantiateNavesPeanas : MonoBehaviour {

    public GameObject[] peanas;
    // Use this for initialization
    void Start()
    {
        NaveSelectionManager.Instance.StartManager();
        NaveSelectionManager.Instance.instantiateNavesSelection(false, 0, peanas[0].transform); 
    }
}
