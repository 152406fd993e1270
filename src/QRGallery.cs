/*
 * Loads a QR image picked from the device gallery and decodes it. getQRfromAndroidGallery opens
 * the gallery through the Unity activity and sets WaitingForPath. Update then asks the activity
 * for a path each frame, loads the file with WWW and hands the texture to DecodeTexture. Text that
 * QRUtilitiesManager accepts is translated, and the SlotView scene is loaded. Options is created
 * in Awake so that Start can build the decoder from it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using CielaSpike.Unity.Barcode;

public class QRGallery : MonoBehaviour
{
    private IBarcodeDecoder decoder;
    public DecodeResult Result { get; private set; }
    public DecodeOptions Options { get; set; }
    public Texture2D texturePrueba;


    bool read = false;
    string XMLTRACK;
    QRUtilitiesManager qrUtil;
    #region Init

    void Awake()
    {
        Result = DecodeResult.None;

        Options = new DecodeOptions();
    }

    // Use this for initialization
    void Start()
    {
        
        decoder = Barcode.GetDecoder(Options);
        // TryHarder makes the decoder search longer, and PureBarcode false allows other content in
        // the image around the code.
        decoder.Options.TryHarder = true;
        decoder.Options.PureBarcode = false;
        qrUtil = QRUtilitiesManager.Instance as QRUtilitiesManager;
    }

    void DecodeTexture(Texture2D qr)
    {
        // This full-image result is replaced by the decode of the masked copy below.
        Result = decoder.Decode(qr);

        string txt = Result.Text;


        //---> Borra los cuadrados
        Color[] pixels = qr.GetPixels();

        // The copy has the same size as the source, so both pixel arrays can be indexed with the
        // same width.
        Texture2D auxTexture = new Texture2D(qr.width, qr.height);
        Color[] pixels2 = auxTexture.GetPixels();

        for (int i = 0; i < auxTexture.width; i++)//column
        {
            for (int j = 0; j < auxTexture.height; j++)
            {
                // Keeps the leftmost 53% of columns and paints the rest white; for an image 1000
                // pixels wide, columns 0 to 529 are kept. The index i + j * width follows the row
                // order of GetPixels.
                if (i < Mathf.FloorToInt(auxTexture.width * 0.53f))
                {
                    pixels2[i + j * auxTexture.width] = pixels[i + j * auxTexture.width];
                }
                else
                {
                    pixels2[i + j * auxTexture.width] = Color.white;
                }
            }
        }
        auxTexture.SetPixels(pixels2);
        auxTexture.Apply();

        Result = decoder.Decode(auxTexture);
        txt = Result.Text;
        if (!string.IsNullOrEmpty(Result.Text))
        {         
            // Only text that passes checkVeracityQR is translated and opens SlotView; other codes
            // are ignored.
            if (qrUtil.checkVeracityQR(Result.Text))
            {
                txt = qrUtil.DalremexQRXMLTranslate(txt);
                SceneManager.Instance.changeScene("SlotView");
            }
        }

        //testing code
        try
        {
        // Writes the masked image as a PNG and moves it into a second folder under dataPath under
        // a free name, such as testQRSAMPLE2 (1).png. IO and permission errors are only logged.
        DirectoryInfo CheckDirRes = Directory.CreateDirectory(Application.dataPath + "/Resources/QR/");


        byte[] Dbytes = auxTexture.EncodeToPNG();
        var rawdata = File.Open(Application.dataPath + "/Resources/QR/testQRSAMPLE2.png", FileMode.Create);
        var capture = new BinaryWriter(rawdata);
        capture.Write(Dbytes);
        rawdata.Close();
        string filename = Application.dataPath + "/DalremexQR/testQRSAMPLE2.png";
        int countOfFilesAlt = 0;
        while (File.Exists(filename))
        {
            countOfFilesAlt++;
            filename = Application.dataPath + "/DalremexQR/testQRSAMPLE2 (" + countOfFilesAlt + ").png";

        }
        File.Move(Application.dataPath + "/Resources/QR/testQRSAMPLE2.png", filename);
        }
        catch (IOException e)
        {
            Debug.LogWarning(e.Message);
        }
        catch (UnauthorizedAccessException e)
        {
            Debug.LogWarning(e.Message);
        }
        //end testing code
        
    }

    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Texture2D qr = www.texture;
            DecodeTexture(qr);                 
        }
    }

    IEnumerator WaitForRequest2(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Texture2D qr = www.texture;
            DecodeTexture(qr);            
        }
    }
    #endregion
    bool WaitingForPath = false;
    private string _path = string.Empty;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {            
            DecodeTexture(texturePrueba);
        }
        if (WaitingForPath)
        {
            getPath();
            // An empty path means the gallery has not returned a choice yet, so the check runs
            // again next frame.
            if (_path != string.Empty)
            {
                string resultado = _path;
                // Resetting clears WaitingForPath, so the chosen file is loaded only once.
                resetPath();
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    WWW url = new WWW(resultado);
                    StartCoroutine(WaitForRequest(url));
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android the path is a plain file path, so the file scheme is added; on
                    // iPhone the path is used as the URL as it is.
                    WWW url = new WWW("file://" + resultado);
                    StartCoroutine(WaitForRequest2(url));
                }

            }
        }
    }
	public void getQRfromAndroidGallery()
	{
		resetPath();
		WaitingForPath = true;
		bool isInEditor = false;
		if (!isInEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("openGallery");

				}
			}
		}
	}

	private void getPath()
	{
		bool isInEditor = false;
		if (!isInEditor)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					_path = jo.Call<string>("getPath");

				}
			}
		}
	}
    /// <summary>
    /// Clears the flag and the stored path here and asks the activity to clear its own path. It
    /// always returns null.
    /// </summary>
    private string resetPath()
    {
        bool isInEditor = false;
        WaitingForPath = false;
		_path = String.Empty;
        if (!isInEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("resetPath");
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the text from index 2 up to the first finStr, or null if finStr is not found or the
    /// string has fewer than 3 characters. For str v$12n$x and finStr n$, the scan passes 12 and
    /// 2n, matches n$ at index 4 and returns 12.
    /// </summary>
    string extractInfo(string str, string finStr)
    {
        int length = str.Length;

        int strLength = 1;
        for (int i = 2; i + 1 < length; i++)
        {
            string ret = str.Substring(0, strLength);            
            if (str.Substring(i, 2) != finStr)

            {
                strLength++;


            }
            else
            {
                ret = str.Substring(2, strLength - 1);
                return ret;
            }

        }
        //error
        return null;
    }
}
