// Stand-in for the engine's Transform: a local pose under a parent, world pose through matrices.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform root {
			get { return parentField == null ? this : parentField.root; }
		}

		/// <summary>
		/// Setting the parent keeps the world pose.
		/// </summary>
		public Transform parent {
			get { return parentField; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentField != null) {
					parentField.children.Remove(this);
				}
				parentField = value;
				if (value != null) {
					value.children.Add(this);
				}
				// Only position and rotation are restored, so localScale stays as it was; Unity
				// also adjusts localScale so the world scale is kept as closely as it can.
				position = p;
				rotation = r;
			}
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentField == null ? local : parentField.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix {
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position {
			get { return parentField == null ? localPosition : parentField.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = parentField == null ? value : parentField.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation {
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// This property can only be read here, unlike Unity, where it can also be set.
		/// </summary>
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 point) {
			return localToWorldMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			return worldToLocalMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction) {
			return Quaternion.Inverse(rotation) * direction;
		}

		public void LookAt(Transform target) {
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		/// <summary>
		/// Euler angles in degrees about the object's own axes.
		/// </summary>
		public void Rotate(float x, float y, float z) {
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public IEnumerator GetEnumerator() {
			return children.FindAll(c => !c.destroyed).GetEnumerator();
		}
	}
}
