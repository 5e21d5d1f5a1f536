// Stand-in for the Unity engine (UnityEngine): transforms (hierarchy, local and world position, rotation, scale). Not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal void Copy(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotation; Unity's lossyScale also
		/// reflects the skew of a rotated child under a non-uniformly scaled parent, so the two
		/// differ there.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		/// <summary>
		/// Enumerates a copy of the children, so reparenting during a foreach still visits every
		/// child; Unity's enumerator walks the live children by index and can skip some moved
		/// meanwhile.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			for (Transform t = parent; t != null; t = t.parentT)
				if (t == this) { Debug.LogError("Can't parent '" + name + "' under itself."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			gameObject.Switch(() => {
				if (parentT != null) parentT.children.Remove(this);
				parentT = parent;
				if (parent != null) parent.children.Add(this);
				if (!worldPositionStays) return;
				position = wp;
				rotation = wr;
				ls = parent == null ? ws : Divide(ws, parent.lossyScale);
			});
		}

		// Finds a child by name or by path ("a/b"), inactive ones included.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string n in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == n);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 v = lr * Vector3.Scale(ls, position) + lp;
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 v = parentT == null ? position : parentT.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(lr) * (v - lp), ls);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(eulerAngles), relativeTo); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
		void Turn(Quaternion q, Space relativeTo) {
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
