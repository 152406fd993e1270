/*
 * Places the menu camera once at start, using one of two preset poses chosen by the aspect ratio
 * of the original resolution from GraphicProfilesManager. Ratios of 1.6 and above take the 16:9
 * pose, and every other ratio takes the 4:3 pose.
 */
using UnityEngine;

public class CameraMenuNavesConfig : MonoBehaviour {

    public Vector3 cameraPos169, cameraRot169;
    public Vector3 cameraPos43, cameraRot43;

    // Use this for initialization
    void Start () {

        // Defaults to the 4:3 values, so ratios below 1.3 (e.g. 5:4 or portrait) also get them.
        Vector3 value1 = cameraPos43, value2 = cameraRot43;
        float res_x = SceneManager.Instance.GetComponent<GraphicProfilesManager>().originalRes.x;
        float res_y = SceneManager.Instance.GetComponent<GraphicProfilesManager>().originalRes.y;

        // For example, 1920 by 1080 gives about 1.78 and takes the 16:9 pose, while 1024 by 768
        // gives about 1.33 and takes the 4:3 pose.
        float aspectRatio = res_x / res_y;

        if (aspectRatio >= 1.7f)
        {
            value1 = cameraPos169;
            value2 = cameraRot169;
        }
        else if (aspectRatio >= 1.6f)
        {
            value1 = cameraPos169;
            value2 = cameraRot169;
        }
        else if (aspectRatio >= (3.0f / 2.0f))
        {
            value1 = cameraPos43;
            value2 = cameraRot43;
        }
        else if (aspectRatio >= 1.3f)
        {
            value1 = cameraPos43;
            value2 = cameraRot43;
        }

        transform.position = value1;
        transform.eulerAngles = value2;        
    }
}
