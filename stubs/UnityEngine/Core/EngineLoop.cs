// Stand-in for Unity's player loop: EngineLoop (the host's entry to run frames), Time, coroutines and
// their yield instructions, and UnityEngine.SceneManagement (scene changes at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>What the host calls to do Unity's part: run frames, load the first scene, reset for a test.</summary>
	public static class EngineLoop
	{
		public static float FrameTime = 1f / 60f;
		/// <summary>Called with the scene's name when a scene loads, before sceneLoaded: the host creates what the scene holds.</summary>
		public static Action<string> SceneSetup;
		/// <summary>Unity logs an exception thrown by a message and goes on; set true to have it thrown to the host.</summary>
		public static bool ThrowExceptions;

		internal static List<GameObject> liveObjects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<WWW> requests = new List<WWW>();
		static List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static string pendingScene;
		internal enum Phase { Update, EndOfFrame }
		internal static Phase currentPhase;

		/// <summary>One frame: pending Awake/OnEnable/Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys, scene load.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			currentPhase = Phase.Update;
			Time.unscaledDeltaTime = FrameTime;
			Time.clock += FrameTime * Time.timeScale;
			foreach (WWW w in requests.ToArray()) { requests.Remove(w); w.Complete(); }
			RunStarts();
			Time.fixedLeft += FrameTime * Time.timeScale;
			while (Time.fixedDeltaTime > 0 && Time.fixedLeft >= Time.fixedDeltaTime)
			{
				Time.fixedLeft -= Time.fixedDeltaTime;
				Time.inFixed = true;
				try { Broadcast("FixedUpdate"); } finally { Time.inFixed = false; }
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines(Phase.Update);
			Broadcast("LateUpdate");
			GUI.labels.Clear();
			foreach (Behaviour b in LiveBehaviours().ToList())
				if (b.started && b.IsLive && Messages.Has(b, "OnGUI")) { GUI.caller = b.gameObject; Messages.Call(b, "OnGUI"); }
			GUI.caller = null;
			currentPhase = Phase.EndOfFrame;
			RunCoroutines(Phase.EndOfFrame);
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time) { destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadSceneNow(s); }
		}

		public static void Run(float seconds) { for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame(); }
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (done()) return true; Frame(); }
			return done();
		}

		/// <summary>True while a web request or a scene change is pending: the game is not yet waiting for the player.</summary>
		public static bool Busy { get { return requests.Count > 0 || pendingScene != null; } }

		/// <summary>Loads a scene file (the prefab format with a &lt;Scene&gt; root, see Resources.cs): its objects wake as a scene's.</summary>
		public static void LoadView(string file) { PrefabLoader.LoadScene(file); }

		/// <summary>Switches scene at once (the host's first scene; Unity's LoadScene waits for the end of the frame).</summary>
		public static void LoadSceneNow(string name)
		{
			foreach (GameObject go in liveObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			SceneManager.active = new Scene(name);
			SceneSetup?.Invoke(name);
			SceneManager.RaiseLoaded();
		}

		/// <summary>For tests: destroys every object, clears the scene, time, requests and the PlayerPrefs cache.</summary>
		public static void Reset()
		{
			bool throwing = ThrowExceptions;
			ThrowExceptions = false;
			try { foreach (GameObject go in liveObjects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go); }
			finally { ThrowExceptions = throwing; }
			liveObjects.Clear(); coroutines.Clear(); requests.Clear(); destroys.Clear();
			pendingScene = null;
			SceneManager.active = new Scene("");
			SceneManager.ClearHandlers();
			Time.Reset();
			PlayerPrefs.cache = null;
			Resources.ClearCache();
			Application.lastURL = null;
		}

		internal static void RequestScene(string name) { pendingScene = name; }
		internal static void QueueDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

		internal static void Register(GameObject go)
		{
			go.isAsset = false;
			liveObjects.Add(go);
			foreach (Transform c in go.transform.children) Register(c.gameObject);
		}

		/// <summary>Awake then OnEnable for every behaviour of the hierarchy that is now active.</summary>
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.AllComponents())
			{
				if (!(c is Behaviour b) || c.destroyed || !c.gameObject.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Messages.Call(b, "Awake"); }
				if (b.IsLive && !b.onEnableCalled) { b.onEnableCalled = true; Messages.Call(b, "OnEnable"); }
			}
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject go in liveObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.IsLive) yield return b;
			}
		}

		// A script destroyed (at the end of this frame) before its Start never starts, as in Unity.
		static void RunStarts()
		{
			foreach (Behaviour b in LiveBehaviours().ToList())
				if (b.awoken && !b.started && b.IsLive && !destroys.Any(d => d.at <= Time.time && (d.obj == b || d.obj == b.gameObject)))
				{ b.started = true; Messages.Call(b, "Start"); }
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in LiveBehaviours().ToList())
				if (b.started && b.IsLive) Messages.Call(b, message);
		}

		/// <summary>OnApplicationPause(bool) and the like, to every live script (for the host).</summary>
		public static void SendToAll(string message, params object[] args)
		{
			foreach (Behaviour b in LiveBehaviours().ToList()) if (b.IsLive) Messages.Call(b, message, args);
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready(phase)) c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				List<Component> all = go.AllComponents();
				foreach (Component c in all) if (c is Behaviour b && b.IsLive) b.Deactivated(true);
				foreach (Component c in all)
					if (c is MonoBehaviour m) { m.StopAllCoroutines(); if (m.awoken && !m.destroyed) Messages.Call(m, "OnDestroy"); }
				go.transform.parent_?.children.Remove(go.transform);
				go.transform.parent_ = null;
				var gone = new HashSet<GameObject>();
				foreach (Component c in all) { c.destroyed = true; c.gameObject.destroyed = true; gone.Add(c.gameObject); }
				liveObjects.RemoveAll(gone.Contains);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c is Behaviour b)
				{
					if (b.IsLive) b.Deactivated(true);
					if (b is MonoBehaviour m) { m.StopAllCoroutines(); if (m.awoken) Messages.Call(m, "OnDestroy"); }
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
	}

	public static class Time
	{
		internal static float fixedLeft;
		internal static bool inFixed;
		internal static double clock;
		public static float time { get { return (float)clock; } }
		public static float unscaledDeltaTime;
		public static int frameCount;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		/// <summary>Scaled frame time; fixedDeltaTime inside FixedUpdate, as in Unity.</summary>
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale; } }
		internal static void Reset()
		{
			clock = 0; unscaledDeltaTime = fixedLeft = 0; frameCount = 0;
			fixedDeltaTime = 0.02f; timeScale = 1f; inFixed = false;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone = true;
		public float progress = 1f;
	}

	/// <summary>A running coroutine; also what a coroutine yields to wait for another one to finish.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		Coroutine waiter;
		int waitFrame;
		float waitTime;
		EngineLoop.Phase waitPhase;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready(EngineLoop.Phase phase)
		{
			switch (wait)
			{
				case WaitForEndOfFrame _: return phase == EngineLoop.Phase.EndOfFrame && (Time.frameCount > waitFrame || waitPhase != EngineLoop.Phase.EndOfFrame);
				case WaitForSeconds w: return phase == EngineLoop.Phase.Update && Time.frameCount > waitFrame && Time.time >= waitTime + w.seconds;
				case WWW w: return phase == EngineLoop.Phase.Update && w.isDone;
				case Coroutine c: return phase == EngineLoop.Phase.Update && c.done;
				case AsyncOperation a: return phase == EngineLoop.Phase.Update && a.isDone;
				default: return phase == EngineLoop.Phase.Update && Time.frameCount > waitFrame;
			}
		}

		internal void Step()
		{
			if (done) return;
			if (!owner) { done = true; return; }
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception ex)
			{
				done = true;
				Debug.LogException(ex);
				if (EngineLoop.ThrowExceptions) throw;
				return;
			}
			if (!more)
			{
				done = true;
				owner.coroutines.Remove(this);
				if (waiter != null && waiter.wait == this) waiter.Step();
				return;
			}
			wait = routine.Current;
			waitFrame = Time.frameCount;
			waitTime = Time.time;
			waitPhase = EngineLoop.currentPhase;
			if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
			if (wait is Coroutine child)
			{
				if (child.done) Step();
				else child.waiter = this;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		internal Scene(string name) { this.name = name; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static Scene active = new Scene("");
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }
		/// <summary>At the end of the frame, as in Unity: destroys what is not kept across loads, then raises sceneLoaded.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }
		internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
		internal static void ClearHandlers() { sceneLoaded = null; }
	}
}
