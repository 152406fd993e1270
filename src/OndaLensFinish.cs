/*
 * Hides its own GameObject on the first physics step after start becomes true.
 */
using UnityEngine;

public class OndaLensFinish : MonoBehaviour 
{
    public bool start;
    public LensFlare lens;
    public float startBrightness;
    public CarSimpleController csc;
    public void StartLens()
    {
    }

    void FixedUpdate()
    {
        if (start == true)
        {
            gameObject.SetActive(false);
        }
    }
}
