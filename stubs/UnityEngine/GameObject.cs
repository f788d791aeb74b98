// Stand-in for the Unity engine's GameObject: components, activation, messages and scene look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, asset;
		/// <summary>
		/// Any string can be set as the tag here, unlike Unity, whose tag setter throws for a tag
		/// that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			var t = new Transform();
			t.go = this;
			components.Add(t);
			Host.scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				Transform p = transform.parentT;
				return active && !asset && !destroyed && (ReferenceEquals(p, null) || p.go.activeInHierarchy);
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Host.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) mb.Sync();
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}
		public T GetComponentInChildren<T>() {
			T r = GetComponent<T>();
			if (r != null) return r;
			foreach (Transform ch in transform.children.ToArray())
				if (ch.go.active && (r = ch.go.GetComponentInChildren<T>()) != null) return r;
			return default(T);
		}

		internal void Collect(List<GameObject> list) {
			list.Add(this);
			foreach (Transform ch in transform.children) ch.go.Collect(list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Require(Deliver(methodName, value), methodName, options);
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool got = false;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentT) got |= t.go.Deliver(methodName, value);
			Require(got, methodName, options);
		}

		/// <summary>
		/// A missing receiver under RequireReceiver throws InvalidOperationException in this stub,
		/// whereas Unity only logs an error and the caller carries on.
		/// </summary>
		static void Require(bool got, string methodName, SendMessageOptions options) {
			if (!got && options == SendMessageOptions.RequireReceiver)
				throw new InvalidOperationException("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value) {
			if (!activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				var m = Host.Method(c.GetType(), methodName, 1);
				if (m == null) continue;
				got = true;
				var ps = m.GetParameters();
				object arg = value;
				if (arg == null && ps.Length == 1 && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
				Host.Invoke(m, c, ps.Length == 1 ? new object[] { arg } : null);
			}
			return got;
		}

		public static GameObject Find(string name) {
			if (name.Contains('/')) {
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject g in Host.scene.ToArray()) {
					if (!ReferenceEquals(g.transform.parentT, null) || g.name != parts[0] || !g.active) continue;
					Transform t = g.transform;
					for (int i = 1; i < parts.Length && !ReferenceEquals(t, null); i++) {
						Transform next = t.Child(parts[i]);
						t = !ReferenceEquals(next, null) && next.go.active ? next : null;
					}
					if (!ReferenceEquals(t, null)) return t.go;
				}
				return null;
			}
			foreach (GameObject g in Host.scene) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; tags are
		/// never checked against any list of defined ones.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in Host.scene) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}

		internal override void Kill() {
			if (destroyed) return;
			var all = new List<GameObject>();
			Collect(all);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.live) { mb.live = false; Host.Call(mb, "OnDisable"); }
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb) { if (mb.awoken) Host.Call(mb, "OnDestroy"); mb.StopAllCoroutines(); }
			foreach (GameObject g in all) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				Host.scene.Remove(g);
			}
			Transform p = transform.parentT;
			if (!ReferenceEquals(p, null)) p.children.Remove(transform);
		}
	}
}
