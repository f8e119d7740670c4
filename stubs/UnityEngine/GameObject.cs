// Stands in for the Unity engine: GameObject, with its components, look-ups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		readonly Transform ownTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.Reset(this);
			components.Add(ownTransform);
			if (inScene) Engine.Roots.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Awake runs at once when the object is in the scene.
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Reset(this);
			components.Add(c);
			if (Engine.InScene(this)) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)c);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A message that no component handles is dropped silently here, while Unity's default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Engine.Call(mb, methodName, value, value != null);
			}
		}

		// "/A/B" walks from a root; "A/B" starts at any object named A; empty parts are ignored.
		public static GameObject Find(string path) {
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			List<Transform> starts = new List<Transform>();
			foreach (GameObject root in Engine.Roots) {
				if (root.destroyed) continue;
				if (path.StartsWith("/")) { if (root.name == parts[0]) starts.Add(root.transform); }
				else Collect(root.transform, parts[0], starts);
			}
			foreach (Transform start in starts) {
				Transform t = start;
				for (int i = 1; i < parts.Length && t != null; i++) {
					Transform next = null;
					foreach (Transform child in t.children) if (!child.destroyed && child.gameObject.name == parts[i]) { next = child; break; }
					t = next;
				}
				if (t != null) return t.gameObject;
			}
			return null;
		}

		static void Collect(Transform t, string name, List<Transform> into) {
			if (t.gameObject.name == name) into.Add(t);
			foreach (Transform child in t.children) if (!child.destroyed) Collect(child, name, into);
		}
	}
}
