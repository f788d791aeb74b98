// Stand-in for the Unity engine's Transform: hierarchy, local and world position and scale (rotation is only kept).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 lossyScale {
			get { return ReferenceEquals(parentT, null) ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return ReferenceEquals(parentT, null) ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = ReferenceEquals(parentT, null) ? value : Divide(value - parentT.position, parentT.lossyScale); }
		}

		// As in Unity 4, a new parent keeps the world position.
		public Transform parent {
			get { return parentT; }
			set {
				if (ReferenceEquals(value, parentT)) return;
				Vector3 world = position;
				if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
				parentT = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
				position = world;
				if (!ReferenceEquals(value, null) && value.go.asset != go.asset) Host.Place(go, value.go.asset);
				else Host.SyncTree(go);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) if (ReferenceEquals(t = t.Child(part), null)) return null;
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		internal Transform Child(string name) {
			foreach (Transform c in children) if (c.go.name == name) return c;
			return null;
		}

		public Vector3 InverseTransformPoint(Vector3 point) { return Divide(point - position, lossyScale); }

		/// <summary>
		/// A zero scale axis gives 0 instead of a division by zero. Position, its setter and
		/// InverseTransformPoint only offset and scale per axis, whereas Unity also applies
		/// rotation.
		/// </summary>
		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
