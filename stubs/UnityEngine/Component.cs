// Stand-in for the Unity engine's Component and Behaviour: the parts attached to a GameObject.
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		internal virtual void Cloned() { }

		// Destroying a component: OnDisable if it was enabled, OnDestroy if it had woken, then removal.
		internal override void Kill() {
			// Destroying a Transform is silently ignored in this stub, unlike Unity, which refuses
			// it and logs an error.
			if (destroyed || this is Transform) return;
			if (this is MonoBehaviour mb) {
				if (mb.live) { mb.live = false; Host.Call(mb, "OnDisable"); }
				if (mb.awoken) Host.Call(mb, "OnDestroy");
				mb.StopAllCoroutines();
			}
			go.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb) mb.Sync();
			}
		}
	}
}
