// Stands in for the Unity engine: the base Object, with its null-once-destroyed rule, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Destroyed at the end of the frame: a GameObject with its children, or one component.
		public static void Destroy(Object o) { if ((object)o != null) Engine.QueueDestroy(o); }

		// Copies an object with its children and components into the scene, as a root at position.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null) {
				Object plain = (Object)original.MemberwiseClone();
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject copy = CopyTree(source, map, copies);
			copy.name = source.name + "(Clone)";
			foreach (Component c in copies) Remap(c, map);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Engine.Roots.Add(copy);
			foreach (Component c in copies) Engine.Awaken(c);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> copies) {
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// while Unity's Instantiate copies only serialized fields and leaves the rest at
				// their initial values.
				Component cc = (Component)c.MemberwiseClone();
				cc.Reset(copy);
				copy.components.Add(cc);
				copies.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children) {
				if (child.destroyed) continue;
				GameObject cg = CopyTree(child.gameObject, map, copies);
				cg.transform.parentTransform = ct;
				ct.children.Add(cg.transform);
			}
			return copy;
		}

		// Fields of the game's own classes: references into the copied hierarchy point to the copies;
		// arrays and lists are copied.
		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object) {
						Object mapped;
						if (map.TryGetValue((Object)v, out mapped)) f.SetValue(c, mapped);
					} else if (v is Array) {
						Array a = (Array)((Array)v).Clone();
						if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(MapValue(a.GetValue(i), map), i);
						f.SetValue(c, a);
					} else if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
						IList l = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < l.Count; i++) l[i] = MapValue(l[i], map);
						f.SetValue(c, l);
					}
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map) {
			Object mapped;
			return v is Object && map.TryGetValue((Object)v, out mapped) ? mapped : v;
		}
	}
}
