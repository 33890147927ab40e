/*
 * Shows the bullet at once and the trail one frame later. On deinit it reparents under App.Temp,
 * hides the bullet, and fully deactivates and despawns after Boot.WaitTime(3).
 */
using Common;
using UnityEngine;

namespace DrataVia {
	public class BallView : BaseBehaviour {
		[SerializeField]
		private GameObject bullet;
		[SerializeField]
		private GameObject trail;

		public BallView Init() {
			bullet.SetActive(true);
			Boot.WaitFrames(1, ActivateTrail);
			return this;
		}

		private void ActivateTrail() {
			trail.SetActive(true);
		}

		public BallView DeinitDelayed() {
			transform.SetParent(App.Temp);
			bullet.SetActive(false);
			Boot.WaitTime(3, Deinit);
			return null;
		}

		private void Deinit() {
			bullet.SetActive(false);
			trail.SetActive(false);
			Boot.Despawn(gameObject);
			return;
		}
	}
}
