/*
 * Copies this vehicle's camera tuning onto its race camera in LateUpdate, after every Update has
 * run. The CameraPlayer is found by name once and then cached, and values are written only while
 * that camera's target has this object's name.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public CameraPlayer camP;

    //Valors per config
    public Vector3 thirdPersonLookAtOffsets = new Vector3(0, 4, 0);
    public Vector3 thirdPersonOffsets = new Vector3(0, 3.5f, 12);
    public Vector3 thirdPersonInertia = new Vector3(0.15f, 0.2f, 0.7f);
    public Vector3 firstPersonOffsets = new Vector3(0, 0, 0);
    public float rotationTime = 180f;
  
    public CameraPlayer getCamera(){
        return camP;
    }

    // Update is called once per frame
	void LateUpdate () {
        if (!camP)
        {
            // Camera names count from one, so racerID 0 finds "Camera1" and racerID 1 finds
            // "Camera2".
            camP = GameObject.Find("Camera" + (GetComponent<CollisionTriggerControl>().racerID + 1)).GetComponent<CameraPlayer>();
        }

        if (camP.target.name == transform.name)
        {
            camP.thirdPersonLookAtOffset = thirdPersonLookAtOffsets;
            camP.thirdPersonOffsets = thirdPersonOffsets;
            camP.thirdPersonInertia = thirdPersonInertia;
            camP.FirstPersonOffsets = firstPersonOffsets;
            camP.rotationTime = rotationTime;
        }
    }
}
