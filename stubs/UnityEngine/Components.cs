// Stands in for the Unity engine: Component, Behaviour, MonoBehaviour and the built-in components.
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		GameObject owner;

		internal virtual void Reset(GameObject go) { owner = go; destroyed = false; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override void Reset(GameObject go) { base.Reset(go); awoken = false; started = false; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		// Calls the method of that name (any access level) and runs what it returns as a coroutine.
		public Coroutine StartCoroutine(string methodName) {
			IEnumerator routine = Engine.Call(this, methodName, null, false, false) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public class Renderer : Component {
		Material mat;
		public bool enabled = true;

		// Each renderer gets its own copy of a material it shares, as Unity does on first access.
		public Material material {
			get {
				if (mat == null || mat.owner != this) { mat = mat == null ? new Material() : new Material(mat); mat.owner = this; }
				return mat;
			}
			set { mat = value; }
		}

		// Centred on the object's position, sized by its scale.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object {
		internal Renderer owner;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Texture : Object { }

	public class Mesh : Object {
		internal MeshFilter owner;
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component {
		Mesh m;
		public Mesh mesh {
			get {
				if (m == null || m.owner != this) { m = new Mesh { name = m == null ? string.Empty : m.name, uv = m == null ? new Vector2[0] : (Vector2[])m.uv.Clone() }; m.owner = this; }
				return m;
			}
			set { m = value; }
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	public class Collider : Component { }
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }

	public class GUISkin : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		/// <summary>
		/// Only logs the clip's name and plays no sound, unlike Unity, which plays the clip through
		/// this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Engine.Log("Play " + (clip ? clip.name : "null")); }
	}

	public class Camera : Behaviour {
		static Camera cached;
		public float fieldOfView = 60f;

		// The camera whose object is tagged MainCamera.
		public static Camera main {
			get {
				if (cached && cached.gameObject.tag == "MainCamera" && Engine.InScene(cached.gameObject)) return cached;
				cached = null;
				foreach (GameObject go in Engine.SceneObjects()) {
					Camera c = go.GetComponent<Camera>();
					// A disabled camera can be picked here because only the tag is checked, unlike
					// Unity, whose Camera.main returns only an enabled camera tagged MainCamera.
					if (c && go.tag == "MainCamera") { cached = c; break; }
				}
				return cached;
			}
		}

		// One fixed linear mapping: the viewport spans 20 by 15 world units around the origin.
		public Vector3 WorldToViewportPoint(Vector3 p) { return new Vector3(0.5f + p.x / 20f, 0.5f + p.y / 15f, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		/// <summary>
		/// The z of the point is passed through unchanged, unlike Unity, where z is the distance
		/// from the camera and the result depends on the camera's position, rotation and
		/// projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return new Vector3((p.x / Screen.width - 0.5f) * 20f, (p.y / Screen.height - 0.5f) * 15f, p.z);
		}
	}
}
