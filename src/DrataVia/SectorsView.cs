/*
 * Spawns one SectorView per weapon sector, keyed by broadside. Each UpdateView call shows only the
 * sector the weapon currently uses, with a material chosen by weapon state. Init must run before
 * UpdateView; Deinit despawns every view and clears the map.
 */
using UnityEngine;

using System.Collections.Generic;

using Warship.Runtime.Entity.Plain;

namespace DrataVia {
	public class SectorsView: BaseObj {
		private ShipWeaponMain weapon;
		private SectorView sector;
		private Dictionary<Broadside, SectorView> sectors = new Dictionary<Broadside, SectorView>();
		private bool inited = false;
		private const float time = 0.1f;
		private double timer;

		public SectorsView() { }


		public SectorsView Init(ShipWeaponMain _weapon) {

			weapon = _weapon;
			for (int i = 0; i < weapon.Sectors.Count; i++) {

				WeaponSector ws = weapon.Sectors[i];
				// Each view is parented to the weapon's transform. A later sector with the same
				// Type replaces the earlier one in the map.
				sector = Boot.Spawn<SectorView>(weapon.transform);
				// Distances are rounded outward: floor for the near edge and ceiling for the far
				// edge.
				sector.Init(Mathf.FloorToInt(weapon.MinDistance), Mathf.CeilToInt(weapon.MaxDistance), ws.MinAngle, ws.MaxAngle, (int)ws.Width, weapon.Ship.Player.Team);
				sectors[ws.Type] = sector;

			}

			Enable();
			inited = true;
			return this;
		}

		public SectorsView Deinit() {
			inited = false;
			Disable();
			foreach(KeyValuePair<Broadside, SectorView> kvp in sectors) {
				kvp.Value.Despawn();
			}
			sectors.Clear();
			weapon = null;
			// Returns null, so a caller that assigns the result clears its own reference.
			return null;
		}

		private void Select() {

		}

		public void UpdateView() {
			// Hides the previously shown sector first. After Init that is the last one spawned, so
			// Init needs at least one sector.
			sector.SetEnabled(false);
			// When Sector is MaxSide, the previous sector stays current.
			if(weapon.Sector != Broadside.MaxSide) {
				sector = sectors[weapon.Sector];
			}

			bool act = false;
			Select();
			switch(weapon.State) {
				case WeaponState.Unknown:
				break;

				case WeaponState.NoSector:
					break;

				case WeaponState.Prepare:
					act = true;
					sector.SetReady();
					break;

				case WeaponState.Ready:
					act = true;
					sector.SetReady();
					break;

				case WeaponState.Shooting:
					act = true;
					sector.SetLoading();
					break;

				case WeaponState.Loading:
					act = true;
					sector.SetLoading();
					break;

				default:
					// Any state without a case throws, so a new WeaponState value needs a case
					// here.
					throw new UnityException("Unknown Weapon State " + weapon.State);

			}
			sector.SetEnabled(act);
		}
	}
}
