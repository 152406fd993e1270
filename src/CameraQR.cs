/*
 * Shows a live webcam feed on this object's GUITexture and can freeze it. The camera opens on the
 * first Update; after captureImage copies the current frame, Update shows that copy instead.
 */
using UnityEngine;

public class CameraQR : MonoBehaviour
{

    string deviceName;

    WebCamTexture webCamTexture;
    Texture2D snap;

    bool pictureTaked;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (webCamTexture == null)
        {
            deviceName = WebCamTexture.devices[0].name;
            // Requests 400 by 300 pixels at 15 frames per second from the first listed device.
            webCamTexture = new WebCamTexture(deviceName, 400, 300, 15);
            webCamTexture.Play();
        }
        if (pictureTaked)
        {
            this.GetComponent<GUITexture>().texture = snap;
        }
        else
        {
            this.GetComponent<GUITexture>().texture = webCamTexture;
        }
    }

    public void captureImage()
    {
        pictureTaked = true;
        snap = new Texture2D(webCamTexture.width, webCamTexture.height);
        snap.SetPixels(webCamTexture.GetPixels());
        snap.Apply();
    }
}
