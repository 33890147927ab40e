using UnityEngine;

namespace DrataVia
{
	/// <summary>
	/// Camera rig of the menu ship, the death cam and the reward view: this transform stands on the
	/// look point and holds the heading, CamSlot holds the camera. SetTarget moves CamSlot back and
	/// up to frame a ship of the given size, pitched down at the point; with smooth set the rig
	/// glides there in Update, otherwise it jumps.
	/// </summary>
	public class MenuCamera : BaseObj
	{
		[SerializeField] private float distanceCoeff = 2f;
		[SerializeField] private float heightCoeff = 0.5f;
		[SerializeField] private float moveSpeed = 50f;
		[SerializeField] private float turnSpeed = 2f;

		private Transform camSlot;
		private Vector3 point;
		private Vector3 offset;
		private Quaternion pitch = Quaternion.identity;

		public Transform CamSlot => camSlot;

		/// <summary>
		/// CamSlot is created on first spawn only and stays where Deinit left it.
		/// </summary>
		protected override void OnSpawn()
		{
			if (camSlot == null)
			{
				camSlot = new GameObject("CamSlot").transform;
				camSlot.SetParent(transform, false);
			}
			Disable();
		}

		/// <summary>
		/// Puts the camera on position with no offset until SetTarget. A jump also turns the rig to
		/// its start heading and level pitch; a glide keeps where the camera looks.
		/// </summary>
		public void Init(Vector3 position, bool smooth)
		{
			point = position;
			offset = Vector3.zero;
			if (!smooth)
			{
				pitch = Quaternion.identity;
				transform.SetPositionAndRotation(point, Quaternion.identity);
				Place();
			}
			Enable();
		}

		/// <summary>
		/// Centres the rig on the dead ship, heading the way the battle camera looked.
		/// </summary>
		public void InitAsDeathCam(Vector3 position)
		{
			Init(position, false);
			transform.rotation = Quaternion.Euler(0, Boot.UnityCamera.transform.eulerAngles.y, 0);
		}

		/// <summary>
		/// With frontDist 40 and heightMax 35 the camera stands 80 back and 17.5 up, pitched about
		/// 12 degrees down.
		/// </summary>
		public void SetTarget(float frontDist, float heightMax, bool smooth)
		{
			offset = new Vector3(0, heightMax * heightCoeff, -frontDist * distanceCoeff);
			pitch = Quaternion.Euler(Mathf.Atan(offset.y / -offset.z) * Mathf.Rad2Deg, 0, 0);
			if (!smooth)
				Place();
		}

		public void Deinit()
		{
			Disable();
		}

		private void Place()
		{
			transform.position = point;
			camSlot.localPosition = offset;
			camSlot.localRotation = pitch;
		}

		private void Update()
		{
			var step = moveSpeed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, point, step);
			camSlot.localPosition = Vector3.MoveTowards(camSlot.localPosition, offset, step);
			camSlot.localRotation = Quaternion.Slerp(camSlot.localRotation, pitch, turnSpeed * Time.deltaTime);
		}
	}
}
