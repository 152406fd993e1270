// Stand-in for Unity's object model: UnityEngine.Object (destroyed objects compare equal to null),
// GameObject, Component, Behaviour, MonoBehaviour, the inspector attributes, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroyed at the end of the frame (or t seconds later), as in Unity.</summary>
		public static void Destroy(Object obj, float t = 0f) { if (obj) EngineLoop.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; }); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		/// <summary>Active objects only, as in Unity. The result is an array of the asked type (so "as Light[]" works).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.liveObjects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true, keepOnLoad, isAsset;
		Transform trans;
		/// <summary>
		/// Any string can be stored as the tag here, and the stub keeps no list of defined tags;
		/// Unity throws a UnityException when a tag that is not defined in its tag manager is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) { foreach (Type t in components) AddComponent(t); }
		/// <summary>An asset (prefab) is kept out of the scene: no messages, not found by Find.</summary>
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			if (!asset) EngineLoop.liveObjects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			var before = Behaviours(true).Where(b => b.gameObject.activeInHierarchy).ToList();
			activeFlag = value;
			if (isAsset) return;
			if (value) EngineLoop.Activate(this);
			else foreach (Behaviour b in before) b.Deactivated(true);
		}

		internal IEnumerable<Behaviour> Behaviours(bool children)
		{
			foreach (Component c in children ? AllComponents() : components)
				if (c is Behaviour b) yield return b;
		}
		internal List<Component> AllComponents()
		{
			var all = new List<Component>(components);
			for (int i = 0; i < trans.children.Count; i++) all.AddRange(trans.children[i].gameObject.AllComponents());
			return all;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			SerializedDefaults(c, 0);
			c.go = this;
			components.Add(c);
			if (!isAsset && activeInHierarchy) EngineLoop.Activate(this);
			return c;
		}

		/// <summary>As Unity's serializer does for a game script: a serialized field left null gets an
		/// empty array or list, or a new instance of its [Serializable] class.</summary>
		internal static void SerializedDefaults(object target, int depth)
		{
			Type type = target.GetType();
			if (depth > 6 || (type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))) return;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (f.IsInitOnly || f.GetValue(target) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized) continue;
				if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
				else if (ft.IsClass && ft.IsSerializable && (ft.Namespace == null || !ft.Namespace.StartsWith("System")) && !ft.IsAbstract && !ft.IsGenericType && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft)
					&& !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					object value = Activator.CreateInstance(ft);
					SerializedDefaults(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform child in trans.children) child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>
		/// Sends to every MonoBehaviour even on an inactive object, and a name that no script has
		/// is silently ignored; Unity sends no messages to inactive objects, and with its default
		/// options it logs an error when no component receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value = null) { foreach (Component c in components.ToArray()) if (c is MonoBehaviour m && !c.destroyed) m.Receive(methodName, value); }

		/// <summary>An active object by name, or by path "A/B" (from a root object when it starts with "/").</summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string first = name.TrimStart('/'), rest = null;
			int slash = first.IndexOf('/');
			if (slash >= 0) { rest = first.Substring(slash + 1); first = first.Substring(0, slash); }
			foreach (GameObject go in EngineLoop.liveObjects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != first) continue;
				if (rest == null) return go;
				if (rooted && go.trans.parent != null) continue;
				Transform t = go.trans.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// A tag that no object has simply gives null in this stub, unlike Unity, which throws a
		/// UnityException when the tag is not defined in its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.liveObjects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// A plain string comparison, so a tag that is not defined just compares false; Unity logs
		/// an error when asked to compare against a tag that is not defined.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, started, onEnableCalled;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				bool wasLive = IsLive;
				enabledFlag = value;
				if (go == null || go.isAsset || !awoken) return;
				if (value && IsLive) { onEnableCalled = true; Messages.Call(this, "OnEnable"); }
				else if (!value && wasLive) Deactivated(false);
			}
		}
		public bool isActiveAndEnabled { get { return IsLive; } }
		internal bool IsLive { get { return enabledFlag && !destroyed && go != null && !go.isAsset && go.activeInHierarchy; } }

		/// <summary>OnDisable; a deactivated GameObject also stops the behaviour's coroutines.</summary>
		internal void Deactivated(bool objectDeactivated)
		{
			if (objectDeactivated && this is MonoBehaviour m) m.StopAllCoroutines();
			if (onEnableCalled) { onEnableCalled = false; Messages.Call(this, "OnDisable"); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			EngineLoop.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return StartCoroutine((IEnumerator)Messages.Find(GetType(), methodName, value == null ? 0 : 1).Invoke(this, value == null ? null : new[] { value }));
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
		internal void Receive(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, 0);
			if (m != null) Messages.Invoke(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	/// <summary>Engine messages (Awake, Update, ...) found and called by reflection.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		public static MethodInfo Find(Type type, string name, int args)
		{
			if (cache.TryGetValue((type, name, args), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
			return cache[(type, name, args)] = m;
		}
		public static bool Has(Behaviour b, string name) { return b is MonoBehaviour && Find(b.GetType(), name, 0) != null; }
		public static void Call(Behaviour b, string name, params object[] args)
		{
			if (!(b is MonoBehaviour)) return;
			MethodInfo m = Find(b.GetType(), name, args.Length);
			if (m != null) Invoke((MonoBehaviour)b, m, args.Length == 0 ? null : args);
		}
		/// <summary>Exceptions are logged and the frame goes on, as in Unity. A message that returns IEnumerator runs as a coroutine.</summary>
		public static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
				if (EngineLoop.ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}
		}
	}

	/// <summary>Instantiate: a deep copy of a GameObject hierarchy with its components; references inside the copy are remapped.</summary>
	internal static class Cloner
	{
		public static Object Clone(Object original, Action<Transform> place)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Shell(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			Transform st = source.transform, ct = clone.transform;
			ct.localPosition = st.position; ct.localRotation = st.rotation; ct.localScale = st.localScale;
			place?.Invoke(ct);
			EngineLoop.Register(clone);
			if (clone.activeInHierarchy) EngineLoop.Activate(clone);
			return (Object)map[original];
		}

		static GameObject Shell(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, true) { tag = source.tag, activeFlag = source.activeFlag };
			map[source] = go;
			map[source.transform] = go.transform;
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				if (child.gameObject.destroyed) continue;
				GameObject cc = Shell(child.gameObject, map);
				cc.transform.parent_ = t;
				t.children.Add(cc.transform);
			}
			return go;
		}

		static readonly Type[] engineCore = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		/// <summary>Game scripts copy what Unity serializes (public or [SerializeField] fields); engine components copy every field.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (Type t = from.GetType(); t != null && Array.IndexOf(engineCore, t) < 0; t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (!engine && !Serialized(f))) continue;
					object v = Copy(f.GetValue(from), map, engine);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized
				&& !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		/// <summary>A value of a type Unity does not serialize: the copy keeps what its constructor gave it.</summary>
		static readonly object Skip = new object();

		static object Copy(object value, Dictionary<object, object> map, bool shallow)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (shallow || value.GetType().IsValueType) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object v = Copy(a.GetValue(i), map, false);
					if (v == Skip) return Skip;
					copy.SetValue(v, i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object v = Copy(item, map, false);
					if (v == Skip) return Skip;
					list.Add(v);
				}
				return list;
			}
			if (!type.IsSerializable || type.IsGenericType || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type)) return Skip;
			object copyObj = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && !f.IsInitOnly)
					{
						object v = Copy(f.GetValue(value), map, false);
						if (v != Skip) f.SetValue(copyObj, v);
					}
			return copyObj;
		}
	}

	[AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
