// Stand-in for the Unity engine's Object: names, destroyed objects counting as null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) {
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object Clone() { return (Object)MemberwiseClone(); }
		internal virtual void Kill() { destroyed = true; }

		// Destroy waits for the end of the current (or next) frame, as in Unity.
		public static void Destroy(Object obj) { if (!Dead(obj) && !Host.pending.Contains(obj)) Host.pending.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) obj.Kill(); }

		public static Object Instantiate(Object original) { return Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }

		static Object Copy(Object original, Vector3? position, Quaternion? rotation) {
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject root = !ReferenceEquals(comp, null) ? comp.gameObject : original as GameObject;
			if (ReferenceEquals(root, null)) {
				Object o = original.Clone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var olds = new List<GameObject>();
			root.Collect(olds);
			foreach (GameObject og in olds) {
				var ng = (GameObject)og.Clone();
				ng.components = new List<Component>();
				ng.asset = false;
				map[og] = ng;
				foreach (Component c in og.components) {
					Component nc = (Component)c.Clone();
					nc.Cloned();
					map[c] = nc;
					ng.components.Add(nc);
				}
			}
			foreach (GameObject og in olds)
				foreach (Component c in og.components) Repoint(map[c], map);
			var copy = (GameObject)map[root];
			copy.name = root.name + "(Clone)";
			copy.transform.parentT = null;
			copy.transform.localPosition = position ?? root.transform.position;
			if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			foreach (GameObject og in olds) Host.scene.Add((GameObject)map[og]);
			Host.SyncTree(copy);
			return ReferenceEquals(comp, null) ? copy : (Object)map[comp];
		}

		// Points every field at the copy's counterpart; lists, arrays and serializable game classes are copied.
		static void Repoint(object target, Dictionary<object, object> map) {
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
						System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
					// Private non-serialized fields keep the original's values here; Unity's
					// Instantiate copies only serialized fields.
					if (f.FieldType.IsValueType) continue;
					object v = f.GetValue(target), nv = Fix(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
				}
		}

		static object Fix(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			Type t = v.GetType();
			if (v is Object || v is string || v is Delegate || t.IsValueType) return v;
			if (v is Array a) {
				var na = (Array)a.Clone();
				map[v] = na;
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) na.SetValue(Fix(na.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t, v);
				map[v] = nl;
				if (!t.GetGenericArguments()[0].IsValueType)
					for (int i = 0; i < nl.Count; i++) nl[i] = Fix(nl[i], map);
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) {
				object n = typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.NonPublic).Invoke(v, null);
				map[v] = n;
				Repoint(n, map);
				return n;
			}
			return v;
		}
	}
}
