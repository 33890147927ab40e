using System.Collections;
using UnityEngine;

namespace DrataVia
{
	/// <summary>
	/// The game's one camera (Boot.UnityCamera), moved between camera slots by Boot.PlaceCam/ReturnCam.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class UnityCamera : BaseBehaviour
	{
		Camera cam;
		Coroutine fov;

		void Awake()
		{
			cam = GetComponent<Camera>();
			gameObject.tag = "MainCamera";
		}

		public Vector3 WorldToScreen(Vector3 position)
		{
			return cam.WorldToScreenPoint(position);
		}

		/// <summary>
		/// Moves the field of view to the value over the given seconds, replacing a move in progress. The move
		/// runs on Boot, since the camera may sit in a slot that is switched off (ShipCamera places it first).
		/// </summary>
		public void SetFovSmoothly(float fieldOfView, float time)
		{
			var host = Boot.Transform.GetComponent<Boot>();
			if (fov != null)
			{
				host.StopCoroutine(fov);
			}
			fov = host.StartCoroutine(MoveFov(fieldOfView, time));
		}

		IEnumerator MoveFov(float to, float time)
		{
			float from = cam.fieldOfView;
			for (float t = 0; t < time; t += Time.deltaTime)
			{
				cam.fieldOfView = Mathf.Lerp(from, to, t / time);
				yield return null;
			}
			cam.fieldOfView = to;
		}
	}
}
