// Stand-in for Unity's Input: the host sets the state (touches, mouse, keys, tilt) between frames and the
// game reads it as from a device. A key set down (up) between two frames reads as GetKeyDown
// (GetMouseButtonUp for a mouse button) during the next frame. Mouse buttons are KeyCode.Mouse0..Mouse2.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		// Per key or button: held, and the frame count when it last changed.
		static readonly Dictionary<object, (bool held, int frame)> state = new Dictionary<object, (bool, int)>();

		public static void SetKey(KeyCode key, bool down) { Set(key, down); }
		static void Set(object id, bool down)
		{
			if (Held(id) != down) state[id] = (down, Time.frameCount);
		}

		static bool Held(object id) { return state.TryGetValue(id, out var s) && s.held; }
		// Changed since the end of the previous frame: Frame() counts up when it starts.
		static bool Changed(object id, bool to)
		{
			return state.TryGetValue(id, out var s) && s.held == to && s.frame + 1 == Time.frameCount;
		}

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return Held(buttonName); }
		public static bool GetButtonDown(string buttonName) { return Changed(buttonName, true); }
		public static bool GetButtonUp(string buttonName) { return Changed(buttonName, false); }
		public static bool GetKeyDown(KeyCode key) { return Changed(key, true); }
		public static bool GetMouseButton(int button) { return Held(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return Changed(KeyCode.Mouse0 + button, false); }
		public static string[] GetJoystickNames() { return new string[0]; }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
