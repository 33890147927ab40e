// Stand-in for the Unity engine: Camera, projecting from its transform and field of view onto the Screen size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (local.z == 0f ? 1e-6f : local.z);
			float aspect = PixelWidth / PixelHeight;
			return new Vector3((local.x / (half * aspect) + 1f) * 0.5f * PixelWidth, (local.y / half + 1f) * 0.5f * PixelHeight, local.z);
		}
	}
}
