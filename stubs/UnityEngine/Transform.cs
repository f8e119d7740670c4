// Stands in for the Unity engine: Transform, the position, rotation, scale and hierarchy of an object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// world = parent world + parent rotation * (parent scale * local)
		public Vector3 position {
			get {
				if (parentTransform == null) return localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = Divide(v, parentTransform.lossyScale);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				if (ReferenceEquals(value, parentTransform)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.Roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else if (!gameObject.isPrefab && !gameObject.destroyed) Engine.Roots.Add(gameObject);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
