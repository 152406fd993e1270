// Stand-ins for device services: the camera (UnityEngine.WebCamTexture/WebCamDevice), the Android
// bridge as far as the game uses it (UnityEngine.AndroidJavaObject/AndroidJavaClass: the Unity
// activity's gallery picker), the Android local-notification plug-in (global LocalNotification)
// and the sample component of Google's Play OBB Downloader plug-in (global DownloadObbExample).
// The camera and the gallery hand over an image file that the host names.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEngine
{
	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	/// <summary>The camera: while playing, its frame is the picture in the file ImagePath names.</summary>
	public class WebCamTexture : Texture
	{
		/// <summary>Host: the image file (PNG/JPEG) the camera sees. Null: the device has no camera.</summary>
		public static string ImagePath;

		Texture2D frame;

		public static WebCamDevice[] devices
		{
			get { return ImagePath == null ? new WebCamDevice[0] : new[] { new WebCamDevice { name = "Camera 0", isFrontFacing = false } }; }
		}

		WebCamTexture() { }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) { width = requestedWidth; height = requestedHeight; }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) : this(deviceName, requestedWidth, requestedHeight) { }

		public bool isPlaying { get; private set; }
		public bool didUpdateThisFrame { get { return isPlaying; } }

		public void Play()
		{
			frame = new Texture2D(1, 1);
			frame.LoadImage(File.ReadAllBytes(ImagePath));
			width = frame.width;
			height = frame.height;
			isPlaying = true;
		}

		public void Stop() { isPlaying = false; }

		public Color[] GetPixels() { return frame.GetPixels(); }
	}

	/// <summary>A Java object seen through the bridge: the UnityPlayer class and its current activity.</summary>
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Host: the image file the gallery picker hands over when the user opens it.</summary>
		public static string GalleryImagePath;

		// The activity's picked path, as its getPath/resetPath keep it.
		static string pickedPath = string.Empty;

		protected string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			throw new MissingFieldException(className, fieldName);
		}

		public void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "openGallery": pickedPath = GalleryImagePath ?? string.Empty; break;
				case "resetPath": pickedPath = string.Empty; break;
				case "updategallery": break;
				default: throw new MissingMethodException(className, methodName);
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "getPath") return (ReturnType)(object)pickedPath;
			throw new MissingMethodException(className, methodName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

/// <summary>Android local-notification plug-in: what is scheduled is kept in Scheduled.</summary>
public class LocalNotification
{
	public class Notification
	{
		public int id;
		public long delay;
		public string title;
		public string message;
	}

	public static List<Notification> Scheduled = new List<Notification>();

	/// <summary>Schedules a notification delay seconds from now; one with the same id replaces it.</summary>
	public static void SendNotification(int id, long delay, string title, string message, Color bgColor)
	{
		Scheduled.RemoveAll(n => n.id == id);
		Scheduled.Add(new Notification { id = id, delay = delay, title = title, message = message });
	}
}

/// <summary>Play OBB Downloader sample component: this device needs no expansion file, so it has nothing to do.</summary>
public class DownloadObbExample : MonoBehaviour
{
}
