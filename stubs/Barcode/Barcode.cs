// Stand-in for the CielaSpike "Barcode" Unity asset (namespace CielaSpike.Unity.Barcode): QR encode
// to a Texture2D and decode from a Texture2D's pixels, done by ZXing.Net. Unity's pixel rows run
// bottom-up; ZXing's run top-down.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace CielaSpike.Unity.Barcode
{
	public enum BarcodeType { QRCode = 0 }

	public class EncodeOptions
	{
		public int Margin { get; set; } = 4;
	}

	public class DecodeOptions
	{
		public bool TryHarder { get; set; }
		public bool PureBarcode { get; set; }
	}

	public class EncodeResult
	{
		BitMatrix matrix;
		Texture2D texture;

		public bool Success { get; private set; }
		public string ErrorMessage { get; private set; }

		internal EncodeResult(BitMatrix m, string error)
		{
			matrix = m;
			Success = m != null;
			ErrorMessage = error;
		}

		public Texture2D GetTexture()
		{
			if (matrix == null) return null;
			if (texture != null) return texture;
			int w = matrix.Width, h = matrix.Height;
			Color[] pixels = new Color[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					pixels[(h - 1 - y) * w + x] = matrix[x, y] ? Color.black : Color.white;
			texture = new Texture2D(w, h);
			texture.SetPixels(pixels);
			texture.Apply();
			return texture;
		}
	}

	public class DecodeResult
	{
		public static readonly DecodeResult None = new DecodeResult(null);

		public string Text { get; private set; }
		public bool Success { get { return Text != null; } }

		internal DecodeResult(string text) { Text = text; }
	}

	public interface IBarcodeEncoder
	{
		EncodeOptions Options { get; }
		EncodeResult Encode(string content, int width, int height);
	}

	public interface IBarcodeDecoder
	{
		DecodeOptions Options { get; }
		DecodeResult Decode(Texture2D texture);
	}

	public static class Barcode
	{
		public static IBarcodeEncoder GetEncoder(BarcodeType type) { return new QREncoder(); }
		public static IBarcodeDecoder GetDecoder(DecodeOptions options) { return new Decoder(options ?? new DecodeOptions()); }

		// Shared by the decoder and by callers holding raw pixels (the camera decoder).
		internal static DecodeResult DecodePixels(Color[] pixels, int width, int height, DecodeOptions options)
		{
			byte[] rgb = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 3;
					rgb[i] = ToByte(c.r);
					rgb[i + 1] = ToByte(c.g);
					rgb[i + 2] = ToByte(c.b);
				}
			}
			LuminanceSource source = new RGBLuminanceSource(rgb, width, height, RGBLuminanceSource.BitmapFormat.RGB24);
			Dictionary<DecodeHintType, object> hints = new Dictionary<DecodeHintType, object>();
			if (options.TryHarder) hints[DecodeHintType.TRY_HARDER] = true;
			if (options.PureBarcode) hints[DecodeHintType.PURE_BARCODE] = true;
			Result r = new MultiFormatReader().decode(new BinaryBitmap(new HybridBinarizer(source)), hints);
			return r == null ? DecodeResult.None : new DecodeResult(r.Text);
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}
	}

	class QREncoder : IBarcodeEncoder
	{
		public EncodeOptions Options { get; } = new EncodeOptions();

		public EncodeResult Encode(string content, int width, int height)
		{
			try
			{
				Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
				hints[EncodeHintType.MARGIN] = Options.Margin;
				return new EncodeResult(new QRCodeWriter().encode(content, BarcodeFormat.QR_CODE, width, height, hints), null);
			}
			catch (Exception e)
			{
				return new EncodeResult(null, e.Message);
			}
		}
	}

	class Decoder : IBarcodeDecoder
	{
		public DecodeOptions Options { get; private set; }

		public Decoder(DecodeOptions options) { Options = options; }

		public DecodeResult Decode(Texture2D texture)
		{
			return Barcode.DecodePixels(texture.GetPixels(), texture.width, texture.height, Options);
		}
	}
}
