// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world placement).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// A child by name, or a descendant by a path of names separated by '/'.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTr != null)
					t = t.parentTr;
				return t;
			}
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		internal Vector3 lossyScale
		{
			get { return parentTr == null ? scale : Vector3.Scale(parentTr.lossyScale, scale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void Rotate(Vector3 eulers)
		{
			localRot = localRot * Quaternion.Euler(eulers);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPos + localRot * Vector3.Scale(scale, p);
			return parentTr == null ? inParent : parentTr.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTr == null ? p : parentTr.InverseTransformPoint(p);
			return Vector3.Divide(Quaternion.Inverse(localRot) * (inParent - localPos), scale);
		}

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTr)
				return;
			for (Transform t = p; t != null; t = t.parentTr)
				if (t == this)
					return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			SceneManagement.Scene oldScene = go.scene;
			if (parentTr != null)
				parentTr.children.Remove(this);
			parentTr = p;
			if (p != null)
				p.children.Add(this);
			else
				go.ownScene = oldScene;
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				scale = Vector3.Divide(ws, p == null ? Vector3.one : p.lossyScale);
			}
			Engine.Refresh(go);
		}

		public int GetSiblingIndex()
		{
			// A root always reports 0 here, while Unity gives its place among its scene's root
			// objects.
			return parentTr == null ? 0 : parentTr.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root is left where it is here, while Unity reorders it among its scene's root
			// objects.
			if (parentTr == null)
				return;
			parentTr.children.Remove(this);
			parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// Puts another transform (a RectTransform) in this one's place on its GameObject.
		internal void Replace(Transform other)
		{
			other.go = go;
			other.localPos = localPos;
			other.localRot = localRot;
			other.scale = scale;
			other.parentTr = parentTr;
			if (parentTr != null)
				parentTr.children[parentTr.children.IndexOf(this)] = other;
			other.children.AddRange(children);
			foreach (Transform c in children)
				c.parentTr = other;
			go.components[go.components.IndexOf(this)] = other;
			go.tr = other;
			destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// Anchors and pivot keep Unity's default, the middle: the rect is sizeDelta around the pivot.
		public Rect rect
		{
			get { return new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}
}
