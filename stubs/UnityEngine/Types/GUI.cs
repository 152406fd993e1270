// Stand-in for Unity's immediate-mode GUI and the old GUI components: GUI, GUIStyle, GUIContent,
// GUIUtility, Event, GUIElement, GUIText, GUITexture. Nothing is drawn; the controls answer as a GUI
// that nobody touches (a text field keeps its text, a button is not pressed), except for the text that the
// host has the player type into the text field of one object (Type), which that object's next OnGUI gets,
// and the button that the player presses in one object's OnGUI (Press). Labels drawn are kept for the host.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static int depth;
		internal static GameObject caller;
		static GameObject typedInto;
		static string typed;
		static GameObject pressed;
		/// <summary>For the host: the player types this text into the text field that the object draws in its OnGUI.</summary>
		public static void Type(GameObject target, string text) { typedInto = target; typed = text; }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			if (caller == null || caller != typedInto) return text;
			typedInto = null;
			return maxLength > 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}
		public static void DrawTexture(Rect position, Texture image) { }
		/// <summary>For the host: the labels drawn by the last frame's OnGUI calls, with the object that drew each.</summary>
		public static readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<GameObject, string>> labels = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<GameObject, string>>();
		public static void Label(Rect position, string text, GUIStyle style) { if (caller != null) labels.Add(new System.Collections.Generic.KeyValuePair<GameObject, string>(caller, text)); }
		/// <summary>For the host: the player presses the button that the object draws in its OnGUI (null: none).</summary>
		public static void Press(GameObject target) { pressed = target; }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (caller == null || caller != pressed) return false;
			pressed = null;
			return true;
		}
	}

	[System.Serializable]
	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public TextClipping clipping = TextClipping.Overflow;
	}

	public class GUIContent
	{
		public string text = "";
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	/// <summary>The GUI event being handled; the host may set `current` before calling OnGUI (a repaint by default).</summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public Vector2 pixelOffset;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material(Shader.Find("GUI/Text Shader"))); } set { mat = value; } }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }
	public enum TextClipping { Overflow, Clip }
}
