using UnityEngine;

namespace DrataVia
{
	/// <summary>
	/// Free look after the own ship sank: takes the camera over where it stands and turns it with
	/// the camera input. Deinit stops it and leaves the camera for the caller to return.
	/// </summary>
	public class ObservingCamera : BaseObj
	{
		[SerializeField] private float pitchMin = -80f;
		[SerializeField] private float pitchMax = 80f;

		private float yaw;
		private float pitch;

		protected override void OnSpawn()
		{
			Disable();
		}

		public void Init(Vector3 position, Quaternion rotation)
		{
			var angles = rotation.eulerAngles;
			yaw = angles.y;
			pitch = -Mathf.DeltaAngle(0, angles.x);
			transform.SetPositionAndRotation(position, rotation);
			Boot.PlaceCam(transform);
			Enable();
		}

		public void Deinit()
		{
			Disable();
		}

		private void Update()
		{
			var rot = App.CamRot;
			yaw += rot.x;
			pitch = Mathf.Clamp(pitch + rot.y, pitchMin, pitchMax);
			transform.rotation = Quaternion.Euler(-pitch, yaw, 0);
		}
	}
}
