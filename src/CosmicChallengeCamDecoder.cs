using UnityEngine;
using System.Collections;
using CielaSpike.Unity.Barcode;

/// <summary>
/// Reads QR codes from the camera: while decoding, every frame of the playing camera is copied into
/// a texture and decoded; Result holds the last decode. Runs until StopDecoding.
/// </summary>
public class CosmicChallengeCamDecoder : MonoBehaviour
{
	public DecodeResult Result { get; private set; }

	private IBarcodeDecoder decoder;
	private bool decoding;

	void Awake()
	{
		Result = DecodeResult.None;
	}

	public IEnumerator StartDecoding(WebCamTexture tex)
	{
		DecodeOptions options = new DecodeOptions();
		options.TryHarder = true;
		decoder = Barcode.GetDecoder(options);
		Result = DecodeResult.None;
		decoding = true;

		Texture2D frame = null;
		while (decoding)
		{
			if (tex.isPlaying)
			{
				// The camera size is only known once it plays.
				if (frame == null || frame.width != tex.width || frame.height != tex.height)
					frame = new Texture2D(tex.width, tex.height);
				frame.SetPixels(tex.GetPixels());
				frame.Apply();
				Result = decoder.Decode(frame);
			}
			yield return null;
		}
	}

	public void StopDecoding()
	{
		decoding = false;
	}
}
