/*
 * Sets up one weapon sector's mesh, material, rotation, tag and trigger collider, then swaps the
 * material to show the ready, loading or prepare look.
 */
using UnityEngine;

namespace DrataVia {
	public class SectorView: BaseObj {

		[SerializeField]
		private MeshFilter filter;
		[SerializeField]
		private MeshRenderer render;
		[SerializeField]
		private Material matSectorReady;
		[SerializeField]
		private Material matSectorLoading;
		[SerializeField]
		private Material matSectorPrepare;
		public int playerTeam = -1;

		public SectorView() { }

		protected override void OnSpawn() { }

		public void Init(int near, int far, int min, int max, int width, int team) {
			playerTeam = team;
			// The angle span from GetAngle and a division of 10 select the cached mesh.
			filter.sharedMesh = SectorMeshCache.Instance.GetSectorDivided(near, far, GetAngle(min, max), width, 10);
			render.sharedMaterial = matSectorReady;
			transform.localPosition = new Vector3(0, 0.8f, 0);
			// Rotates to the middle of the arc only when the arc does not wrap; for example, min
			// 30 and max 150 face 90 degrees. A wrapping arc keeps its current rotation.
			if(min < max) {
				transform.localRotation = Quaternion.Euler(0, min + (max - min) / 2, 0);

			}
			
			// Unity requires this tag to be defined in the project's tags, or assigning it fails.
			gameObject.tag = "SectorViewTeam" + team.ToString();
			var bc = gameObject.GetComponent<BoxCollider>();
			if(bc == null) {
				bc = gameObject.AddComponent<BoxCollider>();
			}
			// The trigger collider matches the mesh bounds. The kinematic Rigidbody below lets it
			// report overlaps without physics moving the object.
			bc.size = filter.mesh.bounds.size;
			bc.isTrigger = true;

			var rg = gameObject.GetComponent<Rigidbody>();
			if(rg == null) {
				rg = gameObject.AddComponent<Rigidbody>();
			}
			rg.isKinematic = true;
			Disable();
		}

		private int GetAngle(int min, int max) {
			// Wraps past 360 when min is not below max. For example, min 300 and max 60 give 120,
			// and min equal to max gives 360.
			if (min < max) return max - min; else return 360 - min + max;
		}

		public void SetReady() {
			render.sharedMaterial = matSectorReady;
		}

		public void SetLoading() {
			render.sharedMaterial = matSectorLoading;
		}

		public void SetPrepare() {
			render.sharedMaterial = matSectorPrepare;
		}
	}
}
