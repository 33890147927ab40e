// Stand-in for the Unity engine: colliders, whose world bounds come from the transform and their shape.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = (Rigidbody)t.gameObject.Find(typeof(Rigidbody));
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// The local box of the shape; the world bounds enclose its eight corners.
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		/// <summary>
		/// Computed even for a disabled collider, whereas Unity gives an empty box when the
		/// collider is disabled or its object is inactive.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 e = local.extents;
					Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox { get { return new Bounds(Vector3.zero, size); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one * (2f * radius)); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Bounds LocalBox
		{
			get
			{
				Vector3 size = Vector3.one * (2f * radius);
				size.y = Mathf.Max(height, 2f * radius);
				return new Bounds(center, size);
			}
		}
	}
}
