/*
 * Stores one Camera reference that other code sets and reads back.
 */
using UnityEngine;

public class GUICamUsed : MonoBehaviour {
	public Camera cam = null;
	
	public void SetCamera(Camera c)
	{
		this.cam = c;
	}
	
	public Camera GetCamera()
	{
		return cam;
	}
}
