using UnityEngine;

public class EnableVibration : MonoBehaviour
{
    /// <summary>
    /// Only a flag set in the inspector; this script never reads it.
    /// </summary>
    public bool enableVibration;

    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
