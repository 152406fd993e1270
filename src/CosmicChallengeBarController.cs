/*
 * Shows the back camera's live image on a plane's material and checks the barcode decoder's result
 * every frame. Start picks a camera, starts the WebCamTexture and waits on the decoder's
 * coroutine. Update reads decoder.Result, and the first new text that QRUtilitiesManager accepts
 * is translated into final. Camera and decoding then stop. stopCamera only raises a flag, and
 * Update acts on it.
 */
using CielaSpike.Unity.Barcode;
using UnityEngine;
using System.Collections;

public class CosmicChallengeBarController : MonoBehaviour
{

    /// <summary>
    /// Set by stopCamera; while true, Update stops decoding and the camera again on every frame.
    /// </summary>
    private bool bStop =false;
    public WebCamTexture cameraTexture;        // Main camera texture
    Material cameraMat;
    public GameObject plane;

    CosmicChallengeCamDecoder decoder;                 // Barcode decoder
    GUIContent resultString = new GUIContent();  // Result string placeholder
    //Barcode generation
    private IBarcodeEncoder qrEncoder;


    private WebCamDevice[] devices;
    private string deviceName;
    private System.IO.StreamWriter capture;
    private System.IO.FileInfo fileInf;
    private string XMLTRACK;
    
    #region Init

    // Use this for initialization
    IEnumerator Start()
    {

        final = string.Empty;
        cameraMat = plane.GetComponent<MeshRenderer>().material;

        decoder = GetComponent<CosmicChallengeCamDecoder>();   // Barcode decoder component

        devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
            SceneManager.Instance.backScene();
        }

        for (int cameraIndex = 0; cameraIndex < devices.Length; cameraIndex++)
        {          
            // Front cameras are skipped, so deviceName comes from a back-facing camera.
            if ((devices[cameraIndex].isFrontFacing)) continue;


            deviceName = devices[cameraIndex].name;
            // Setting the index to the array length ends the loop after the first back camera, so
            // later back cameras are ignored.
            cameraIndex = devices.Length;
        }

        // Initializes the camera image texture
        cameraTexture = new WebCamTexture(deviceName, Screen.width, Screen.height);
        if (cameraTexture != null)
        {
            cameraTexture.Play();
            cameraMat.SetTexture("_MainTex", cameraTexture);  // Create texture
        }

        // Initializes the decoder if the image texture is properly initialized
        if (cameraTexture != null)
        {
            yield return StartCoroutine(decoder.StartDecoding(cameraTexture));
            cameraMat.SetTexture("_MainTex", cameraTexture);  // Loads the texture in the shader
        }
    }

    #endregion

    #region Scan
    /// <summary>
    /// Holds the translated text of the accepted code; Start sets it to empty, and it stays empty
    /// until a code passes checkVeracityQR.
    /// </summary>
    public string final;
    void Update()
    {
      
        if (bStop)
        {
            decoder.StopDecoding();
            cameraTexture.Stop();
        }
        else
        {
            int newY = Screen.width - 20;

            // Receiving the result string of decoding
            CielaSpike.Unity.Barcode.DecodeResult result = decoder.Result;



            if (result.Success)
            {

                // Comparing with the stored text means a code is checked only once while it stays
                // in view. A rejected code is checked again only after a different text has been
                // read in between.
                if ((resultString.text != result.Text))
                {

                    resultString.text = result.Text;
                    if (QRUtilitiesManager.Instance.checkVeracityQR(result.Text))
                    {
                        
                        cameraTexture.Stop();
                        final = translate(result.Text);
                        decoder.StopDecoding();
                        if (cameraTexture.isPlaying && cameraTexture.didUpdateThisFrame) cameraTexture.Stop();
                    }
                }


            }

        }

    }

    #endregion

    string translate(string txt)
    {
        string resultado = QRUtilitiesManager.Instance.DalremexQRXMLTranslate(txt);

        return resultado;
    }
    public void stopCamera()
    {
        bStop = true;
    }
}
