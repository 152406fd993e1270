// Stand-in for Unity's rendering components and assets: Renderer and its kinds, Material, Shader, Mesh,
// MeshFilter, Camera (fields and simple viewport/screen math), Light, LensFlare, RenderSettings, TextMesh, Font,
// ParticleSystem, Gizmos, GL, StaticBatchingUtility. Nothing is drawn:
// the components keep what the game sets so it can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool receiveShadows = true;
		public bool useLightProbes = true;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
		Material shared;
		// A copy of a renderer (Instantiate) shares the material; `material` then makes its own, as Unity does.
		readonly object self = new object();
		object materialOwner;

		public Material sharedMaterial { get { return shared; } set { shared = value; materialOwner = null; } }
		/// <summary>This renderer's own copy of the shared material, made on first use (Unity's behaviour).</summary>
		public Material material
		{
			get
			{
				if (materialOwner != self)
				{
					// The copy keeps the shared material's name, whereas Unity appends "
					// (Instance)" to the name of the copy it makes.
					shared = shared != null ? new Material(shared) : new Material(Shader.Find("Standard")) { name = "Default-Material (Instance)" };
					materialOwner = self;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		Shader() { }
		/// <summary>No shader files here: any name gives a named placeholder, the same one each time.</summary>
		public static Shader Find(string name)
		{
			// Unity returns null for a name that has no shader, but this stub never returns null,
			// so a null check never sees a failure.
			if (!found.TryGetValue(name, out Shader s) || !s) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	/// <summary>Keeps every property the game sets, by name; `color`, `mainTexture` and friends are the "_Color"/"_MainTex" ones.</summary>
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		Material() : this(Shader.Find("Standard")) { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return scales.TryGetValue("_MainTex", out Vector2 v) ? v : new Vector2(1, 1); } set { scales["_MainTex"] = value; } }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(1, 1, 1, 1); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetInt(string name, int value) { floats[name] = value; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
		public void SetMatrix(string name, Matrix4x4 value) { matrices[name] = value; }
		/// <summary>Properties set on the material, and the colour and main texture that the common shaders all have.</summary>
		public bool HasProperty(string name)
		{
			return name == "_Color" || name == "_MainTex" || colors.ContainsKey(name) || floats.ContainsKey(name)
				|| textures.ContainsKey(name) || matrices.ContainsKey(name);
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Mesh() { }
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		readonly object self = new object();
		object meshOwner;
		/// <summary>This filter's own copy of the shared mesh, made on first use (Unity's behaviour).</summary>
		public Mesh mesh
		{
			get
			{
				if (meshOwner != self)
				{
					// The copy keeps the mesh's name unchanged, where Unity adds " Instance" to
					// the copy's name.
					shared = shared == null ? new Mesh() : new Mesh { name = shared.name, vertices = (Vector3[])shared.vertices.Clone(), uv = (Vector2[])shared.uv.Clone(), triangles = (int[])shared.triangles.Clone() };
					meshOwner = self;
				}
				return shared;
			}
			set { shared = value; meshOwner = null; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); } }
		/// <summary>Nothing renders here, so the camera "rendering now" is the main one.</summary>
		public static Camera current { get { return main; } }

		/// <summary>
		/// This is private and computed from the screen and viewport rect here, while Unity's
		/// Camera.aspect is public and can be set.
		/// </summary>
		float aspect { get { float h = rect.height * Screen.height; return h > 0 ? rect.width * Screen.width / h : 1f; } }
		// Half extents of the view at distance z from the camera.
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
			return new Vector2(h * aspect, h);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			return new Vector3((p.x - rect.x * Screen.width) / (rect.width * Screen.width), (p.y - rect.y * Screen.height) / (rect.height * Screen.height), p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 half = HalfSize(v.z);
			Vector3 local = new Vector3((v.x * 2 - 1) * half.x, (v.y * 2 - 1) * half.y, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			Vector2 half = HalfSize(local.z);
			return new Vector3(local.x / half.x / 2 + 0.5f, local.y / half.y / 2 + 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			v.z = nearClipPlane;
			Vector3 origin = ViewportToWorldPoint(v);
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.None;
		public Color color = new Color(1, 1, 1, 1);
		public float intensity = 1f;
	}
	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public class Font : Object
	{
		public Material material = new Material(Shader.Find("GUI/Text Shader"));
		public int fontSize;
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
		public Font font;
		public float characterSize = 1f;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public TextAlignment alignment = TextAlignment.Left;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}

	/// <summary>The settings the game reads and writes; no particles are simulated. Play/Stop keep the isPlaying flag.</summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float emissionRate = 10f;
		public int maxParticles = 1000;
		public Color startColor = new Color(1, 1, 1, 1);
		public float startSize = 1f;
		public float startSpeed = 5f;
		/// <summary>
		/// This is a writable field here, while in Unity isPlaying is read-only and follows the
		/// simulated particles.
		/// </summary>
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// This does nothing, while Unity merges the static meshes under the root into batches.
		/// </summary>
		public static void Combine(GameObject staticBatchRoot) { }
	}

	public static class Gizmos
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightShadows { None, Hard, Soft }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
