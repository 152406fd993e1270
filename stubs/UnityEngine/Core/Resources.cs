// Stand-in for Unity's Resources, TextAsset, Texture and Texture2D (real RGBA pixels; PNG/JPEG in through
// StbImageSharp, PNG out through StbImageWriteSharp), with the loader of the plain prefab files.
//
// Resources.Load(path, type) looks in Resources.RootPath for, in this order:
//   <path>.prefab                        -> a GameObject (or, asked for a component type, that component of it)
//   <path>.xml|.txt|.json|.bytes         -> a TextAsset
//   <path>.png|.jpg                      -> a Texture2D
//   <path>.ttf                           -> a Font (an empty file: a blank placeholder that an untyped Load finds)
// Anything else asked for by a type other than Object/GameObject/TextAsset/Component (a Font, Material,
// AudioClip, Mesh...) is a blank placeholder of that type named after the file. A missing data file or
// prefab is null, as in Unity. An asset is loaded once and the same object is returned after.
//
// Prefab file format (XML, one element per GameObject; the root element is the prefab):
//   <GameObject name="Ship" tag="Player" active="true" position="0,1,0" rotation="0,90,0" scale="1,1,1">
//     <Component type="NaveStats">                        type: a class name (or full name) in any loaded assembly
//       <field name="speed">12.5</field>                   numbers (invariant culture), strings, true/false
//       <field name="mode">Turbo</field>                   enums by name ("A, B" for flags)
//       <field name="offset">0,1.5,-2</field>             Vector2/3/4, Quaternion, Color, Rect...: comma-separated floats
//       <field name="body" ref="Model/Body"/>              a GameObject (or Transform) inside the prefab, by path from the root ("" = root)
//       <field name="stats" ref="Model" component="Rigidbody"/>  a component on that object
//       <field name="icon" resource="GUI/Icon"/>           another resource, loaded with the field's type
//       <field name="points"><item>1,0,0</item><item ref="A"/></field>  arrays and List<T>, one <item> per element
//       <field name="info"><field name="id">3</field></field>           a nested plain (serializable) class
//     </Component>
//     <Component type="Transform"> ... </Component>        fields of the object's own Transform
//     <GameObject name="Model"> ... </GameObject>          children, in order
//   </GameObject>
// Fields and properties are set by name, public or not. The position/rotation/scale attributes are the local
// position, Euler angles and scale. Components are added without Awake: a prefab is an asset; Instantiate wakes the copy.
// A component's [RequireComponent] types are added when the file does not list them.
// A scene file (the host's views) has the root element <Scene>: its GameObjects are the scene's root objects,
// and references inside it are paths from the scene ("GUI MENU/Options").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static string root;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>The Resources folder. Default: found by walking up from the current directory and the program's folder.</summary>
		public static string RootPath
		{
			get
			{
				if (root != null) return root;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return root = Path.Combine(d.FullName, "Resources");
				return root = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
			set { root = value; cache.Clear(); }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string file;
			bool component = typeof(Component).IsAssignableFrom(type);
			if ((type.IsAssignableFrom(typeof(GameObject)) || component) && (file = Existing(path, ".prefab")) != null)
			{
				var prefab = (GameObject)Cached(file, path, () => PrefabLoader.Load(file));
				return component ? prefab.GetComponent(type) : prefab;
			}
			if (type.IsAssignableFrom(typeof(TextAsset)) && (file = Existing(path, ".xml", ".txt", ".json", ".bytes")) != null)
				return Cached(file, path, () => new TextAsset(File.ReadAllBytes(file)));
			if (type.IsAssignableFrom(typeof(Texture2D)) && (file = Existing(path, ".png", ".jpg")) != null)
				return Cached(file, path, () => { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); return t; });
			if (type.IsAssignableFrom(typeof(Font)) && (file = Existing(path, ".ttf")) != null)
				return Cached(path + "|" + typeof(Font).FullName, path, () => new Font());
			if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || component) return null;
			return Cached(path + "|" + type.FullName, path, () => (Object)Activator.CreateInstance(type, true));
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		internal static void ClearCache() { cache.Clear(); }

		static Object Cached(string key, string path, Func<Object> load)
		{
			if (cache.TryGetValue(key, out Object hit) && hit) return hit;
			Object asset = load();
			asset.name = Path.GetFileName(path);
			return cache[key] = asset;
		}

		static string Existing(string path, params string[] extensions)
		{
			foreach (string e in extensions)
			{
				string f = Path.Combine(RootPath, path + e);
				if (File.Exists(f)) return f;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode;
	}

	/// <summary>Pixels as Color, row 0 at the bottom, as in Unity.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format = TextureFormat.RGBA32;

		Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) { Allocate(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }

		void Allocate(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

		public Color GetPixel(int x, int y)
		{
			x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		/// <summary>Decodes PNG or JPEG bytes into this texture (resizing it); false if they are not an image.</summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Allocate(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					int i = ((height - 1 - y) * width + x) * 4;
					data[i] = Byte(c.r); data[i + 1] = Byte(c.g); data[i + 2] = Byte(c.b); data[i + 3] = Byte(c.a);
				}
			using (var stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
		static byte Byte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
	}

	/// <summary>Reads the prefab files described at the top of this file.</summary>
	internal static class PrefabLoader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static GameObject Load(string file)
		{
			XElement rootEl = XDocument.Load(file).Root;
			var fields = new List<(Object target, XElement el)>();
			GameObject prefab = Build(rootEl, null, fields);
			foreach (var (target, el) in fields) SetMember(target, el, prefab);
			return prefab;
		}

		/// <summary>A scene file: its root objects, built with every field set, then woken as a loaded scene.</summary>
		public static void LoadScene(string file)
		{
			GameObject scene = Load(file);
			List<Transform> roots = new List<Transform>(scene.transform.children);
			foreach (Transform t in roots) t.parent_ = null;
			foreach (Transform t in roots) EngineLoop.Register(t.gameObject);
			foreach (Transform t in roots) if (t.gameObject.activeSelf) EngineLoop.Activate(t.gameObject);
		}

		static GameObject Build(XElement el, Transform parent, List<(Object, XElement)> fields)
		{
			var go = new GameObject((string)el.Attribute("name") ?? "GameObject", true);
			go.tag = (string)el.Attribute("tag") ?? "Untagged";
			go.activeFlag = (string)el.Attribute("active") != "false";
			Transform t = go.transform;
			if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
			if (el.Attribute("position") != null) t.localPosition = (Vector3)Parse((string)el.Attribute("position"), typeof(Vector3));
			if (el.Attribute("rotation") != null) t.localEulerAngles = (Vector3)Parse((string)el.Attribute("rotation"), typeof(Vector3));
			if (el.Attribute("scale") != null) t.localScale = (Vector3)Parse((string)el.Attribute("scale"), typeof(Vector3));
			foreach (XElement child in el.Elements())
			{
				if (child.Name == "GameObject") { Build(child, t, fields); continue; }
				Type type = FindType((string)child.Attribute("type"));
				Component c = t;
				if (type != typeof(Transform))
				{
					c = (Component)Activator.CreateInstance(type, true);
					c.go = go;
					go.components.Add(c);
					GameObject.SerializedDefaults(c, 0);
				}
				foreach (XElement f in child.Elements("field")) fields.Add((c, f));
			}
			foreach (Component c in go.components.ToArray())
				foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
						if (need != null && go.GetComponent(need) == null)
						{
							var added = (Component)Activator.CreateInstance(need, true);
							added.go = go;
							go.components.Add(added);
						}
			return go;
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == name || x.Name == name));
			if (t == null) throw new InvalidDataException("Prefab component type not found: " + name);
			return types[name] = t;
		}

		static void SetMember(object target, XElement el, GameObject prefab)
		{
			string name = (string)el.Attribute("name");
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(name, flags);
				if (f != null) { f.SetValue(target, Value(el, f.FieldType, prefab)); return; }
				PropertyInfo p = t.GetProperty(name, flags);
				if (p != null && p.CanWrite) { p.SetValue(target, Value(el, p.PropertyType, prefab)); return; }
			}
			throw new InvalidDataException("Prefab field not found: " + target.GetType().Name + "." + name);
		}

		static object Value(XElement el, Type type, GameObject prefab)
		{
			if (el.Attribute("ref") != null)
			{
				string path = (string)el.Attribute("ref");
				Transform t = path == "" || path == "." ? prefab.transform : prefab.transform.Find(path);
				if (t == null) throw new InvalidDataException("Prefab reference not found: " + path);
				string comp = (string)el.Attribute("component");
				if (comp != null) return t.gameObject.GetComponent(FindType(comp));
				if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
				return type == typeof(Transform) ? t : t.gameObject.GetComponent(type);
			}
			if (el.Attribute("resource") != null) return Resources.Load((string)el.Attribute("resource"), type);
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				var items = el.Elements("item").Select(i => Value(i, element, prefab)).ToList();
				IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++) if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
				return list;
			}
			if (el.Elements("field").Any())
			{
				object obj = Activator.CreateInstance(type, true);
				foreach (XElement f in el.Elements("field")) SetMember(obj, f, prefab);
				return obj;
			}
			return Parse(el.Value, type);
		}

		static object Parse(string s, Type type)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string) || type == typeof(object)) return s;
			if (type.IsEnum) return Enum.Parse(type, s);
			if (type.IsPrimitive) return Convert.ChangeType(s.Trim(), type, inv);
			float[] parts = s.Split(',').Select(p => float.Parse(p.Trim(), inv)).ToArray();
			ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == parts.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
			if (ctor == null) throw new InvalidDataException("Prefab value '" + s + "' can't be read as " + type.Name);
			return ctor.Invoke(parts.Cast<object>().ToArray());
		}
	}
}
