/*
 * Copies one of four fixed camera presets onto a CameraController, with selectedConfig picking the
 * same index from three parallel arrays of offset, inertia and look-at offset.
 */
using UnityEngine;

public class CameraControllerConfiguration
{
    
    
    public static void setCameraControllerConfiguration(CameraController cc, int selectedConfig)
    {
        // The three arrays share index i for preset i. Only the offsets differ between presets;
        // inertia and look-at offset are the same in all four.
        Vector3[] thirdPersonOffsetsVector3 = new Vector3[4];
        Vector3[] thirdPersonInertiaVector3 = new Vector3[4];
        Vector3[] thirdPersonLookAtOffsetsVector3 = new Vector3[4];

        thirdPersonOffsetsVector3[0] = new Vector3(5.49f, 4.2f, -12.0f);
        thirdPersonInertiaVector3[0] = new Vector3(0.04f, 0.5f, 1.0f);
        thirdPersonLookAtOffsetsVector3[0] = new Vector3(0.0f, 1.2f, 0.0f);

        thirdPersonOffsetsVector3[1] = new Vector3(-8.5f, 4.2f, 9.0f);
        thirdPersonInertiaVector3[1] = new Vector3(0.04f, 0.5f, 1.0f);
        thirdPersonLookAtOffsetsVector3[1] = new Vector3(0.0f, 1.2f, 0.0f);

        thirdPersonOffsetsVector3[2] = new Vector3(0.0f, 2.95f, 4.0f);
        thirdPersonInertiaVector3[2] = new Vector3(0.04f, 0.5f, 1.0f);
        thirdPersonLookAtOffsetsVector3[2] = new Vector3(0.0f, 1.2f, 0.0f);

        thirdPersonOffsetsVector3[3] = new Vector3(-5.3f,2.8f,-9.38f);
        thirdPersonInertiaVector3[3] = new Vector3(0.04f, 0.5f, 1.0f);
        thirdPersonLookAtOffsetsVector3[3] = new Vector3(0.0f, 1.2f, 0.0f);

        // selectedConfig must be 0 to 3. Any other value throws IndexOutOfRangeException at the
        // first array read, before any field is set.
        if (thirdPersonOffsetsVector3.Length > 0)
        {
            cc.thirdPersonOffsets = thirdPersonOffsetsVector3[selectedConfig];
        }
        if (thirdPersonInertiaVector3.Length > 0)
        {
            cc.thirdPersonInertia = thirdPersonInertiaVector3[selectedConfig];
        }
        if (thirdPersonLookAtOffsetsVector3.Length > 0)
        {
            cc.thirdPersonLookAtOffsets = thirdPersonLookAtOffsetsVector3[selectedConfig];
        }
    }
}
