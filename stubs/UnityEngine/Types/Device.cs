// Stand-in for Unity's device information: Screen (size set by the host or SetResolution), SystemInfo
// (this machine), QualitySettings and SystemLanguage.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height;
	}

	/// <summary>The screen size is whatever the host (or SetResolution) sets; 1280x720 by default.</summary>
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " PC"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index) { }
	}

	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
		Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}
}
