// Stand-in for the Unity engine's player loop and globals: the scene, frames, Time, Debug, Application, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> pending = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static int frame;
		internal static bool inFrame, inEndOfFrame;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void NewScene() {
			try {
				foreach (GameObject g in scene.ToArray()) if (ReferenceEquals(g.transform.parentT, null)) Object.DestroyImmediate(g);
			} finally {
				scene.Clear();
				pending.Clear();
				routines.Clear();
				frame = 0;
				inFrame = inEndOfFrame = false;
				Time.now = 0;
				Time.deltaTime = 0;
				Time.timeScale = 1f;
				Debug.messages.Clear();
				Resources.Reset();
				Application.loadedLevelName = "";
				Social.localUser.SignOut();
				Screen.width = 1280;
				Screen.height = 720;
				RenderTexture.active = null;
			}
		}

		/// <summary>
		/// Each frame runs Start, particle simulation, Update, coroutines, LateUpdate, end-of-frame
		/// coroutines and then pending destroys; FixedUpdate, OnGUI and rendering are never called,
		/// unlike Unity's player loop.
		/// </summary>
		public static void RunFrame(float deltaTime = 1f / 60f) {
			frame++;
			inFrame = true;
			try {
				Time.deltaTime = deltaTime * Time.timeScale;
				Time.now += Time.deltaTime;
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.live && !mb.started) {
						mb.started = true;
						if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
					}
				foreach (GameObject g in scene.ToArray())
					if (g.activeInHierarchy)
						foreach (Component c in g.components.ToArray()) if (c is ParticleSystem ps) ps.Simulate(Time.deltaTime);
				foreach (MonoBehaviour mb in Behaviours()) if (mb.live && mb.started) Call(mb, "Update");
				RunRoutines(false);
				foreach (MonoBehaviour mb in Behaviours()) if (mb.live && mb.started) Call(mb, "LateUpdate");
				inEndOfFrame = true;
				RunRoutines(true);
				inEndOfFrame = false;
				while (pending.Count > 0) {
					Object[] dead = pending.ToArray();
					pending.Clear();
					foreach (Object o in dead) Object.DestroyImmediate(o);
				}
			} finally {
				inFrame = inEndOfFrame = false;
			}
		}

		// Takes a freshly made object (and its children) out of the scene: a prefab, only copied by Instantiate.
		public static void MakeAsset(GameObject prefab) { Place(prefab, true); }

		internal static void Place(GameObject g, bool asset) {
			var all = new List<GameObject>();
			g.Collect(all);
			foreach (GameObject o in all) {
				if (o.asset == asset) continue;
				o.asset = asset;
				if (asset) scene.Remove(o); else scene.Add(o);
			}
			SyncTree(g);
		}

		internal static void SyncTree(GameObject g) {
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) mb.Sync();
			foreach (Transform ch in g.transform.children.ToArray()) SyncTree(ch.go);
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in scene.ToArray())
				foreach (Component c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void RunRoutines(bool endOfFrame) {
			foreach (Coroutine co in routines.ToArray()) if (!co.over && co.Ready(endOfFrame)) co.Step();
		}

		// The most derived method of that name (private ones and base classes too) with at most maxParams parameters.
		internal static MethodInfo Method(Type type, string name, int maxParams) {
			var key = (type, name, maxParams);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args) {
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static object Call(MonoBehaviour mb, string name) {
			MethodInfo m = Method(mb.GetType(), name, 0);
			return m == null ? null : Invoke(m, mb, null);
		}
	}

	public static class Time {
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug {
		public static List<string> messages = new List<string>();
		public static void Log(object message) { messages.Add(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Errors go into the same list as Log with no level attached, so they can't be told apart,
		/// unlike Unity's separate log types.
		/// </summary>
		public static void LogError(object message) { Log(message); }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Only the name is recorded: no scene is loaded and no object is destroyed, unlike Unity,
		/// which replaces the loaded scene.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}
}
