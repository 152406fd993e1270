/*
 * On iPhone only, gives this object's material a 180 degree rotation about Z through the _Rotation
 * matrix and sets _Invert to 1 once at start; other platforms leave the material unchanged.
 */
using UnityEngine;

public class CameraShader : MonoBehaviour
{

    public Vector3 rotationVector;

    public bool isInvert;
    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Quaternion rotation = Quaternion.Euler(0f, 0f, 180f);
            Matrix4x4 trsMatrix = Matrix4x4.TRS(Vector3.zero, rotation, new Vector3(1, 1, 1));
            gameObject.GetComponent<MeshRenderer>().material.SetMatrix("_Rotation", trsMatrix);
            gameObject.GetComponent<MeshRenderer>().material.SetInt("_Invert", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
