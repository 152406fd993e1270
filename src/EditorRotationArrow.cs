/*
 * Spins the object about its Y axis at 40 degrees per second while exactly one circuit track
 * exists.
 */
using UnityEngine;

public class EditorRotationArrow : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
        int user_tracks = TracksManager.Instance.circuit_tracks.Count;
        if (user_tracks == 1)
        {
            transform.Rotate(new Vector3(0, Time.deltaTime * 40, 0));
        }
	}   
}
