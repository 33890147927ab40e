/*
 * Builds small-gun sectors for a ship and assigns hostile ships within range to them on each
 * update. Init parses every anchor child's name, spawns only small guns, and routes each gun to
 * the sector matching its side. UpdateWeapon does nothing until Init has run and again after
 * Deinit.
 */
using System.Collections.Generic;
using UnityEngine;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
	public class ShipSupportWeapon : BaseBehaviour
	{
		public Ship Ship { get; private set; }
		public int MinDistance => Constants.MinShootDistance;
		public int MaxDistance => Ship.Dummy.Support.MaxRange;

		public WeaponState State { get; private set; }

		public CannonballType BallType { get; private set; }

		private List<SupportWeaponSector> _sectors = new List<SupportWeaponSector>();

		public List<SupportWeaponSector> Sectors => _sectors;

		private float _prepareTime;
		private float _shootTime;

		private bool _inited;
		
		private List<Ship> _enemies;
		private int _shootingDistSquared;

		/// <summary>
		/// One sector per Broadside value. Each gun is routed to the sector matching its Sector, so
		/// Sector must be below Broadside.MaxSide.
		/// </summary>
		public void Init(Ship ship, Transform gunsAnchors)
		{
			Ship = ship;

			for (int i = 0; i < (int)Broadside.MaxSide; i++)
			{
				_sectors.Add(Boot.Spawn<SupportWeaponSector>(transform).Init(Ship, (Broadside)(byte)i));
			}

			var guns = new List<GunView>();


			for (int gunIndex = 0; gunIndex < gunsAnchors.childCount; gunIndex++)
			{
				var gunAnchor = gunsAnchors.GetChild(gunIndex);
				var info = GunInfoTools.ParseGunInfo(gunAnchor.name);

				// Anchors for any other gun type get no gun from this component.
				if (info.type != GunType.Small) continue;

				var gunPrefab = GunInfoTools.SpawnShipGun(info, gunAnchor);
				guns.Add(gunPrefab);
			}


			for (int gunIndex = 0; gunIndex < guns.Count; gunIndex++)
			{
				var sector = _sectors[(int)guns[gunIndex].Sector];
				sector.AddGun(guns[gunIndex]);
			}

			_prepareTime = 0.0f;
			_shootTime = 0.0f;
			BallType = CannonballType.Support;
			_enemies = App.PlayersHolder.GetPlayersHostileShips(ship.Player);
			// Squared range lets UpdateWeapon compare distances without a square root; a range of
			// 300 gives 90000.
			_shootingDistSquared = MaxDistance * MaxDistance;
			_inited = true;
		}

		public void Deinit()
		{
			_inited = false;
			Ship = null;

			foreach (var sector in _sectors)
			{
				sector.Despawn();
			}

			_sectors.Clear();
			if (_enemies != null)
			{
				_enemies.Clear();
				_enemies = null;
			}
		}

		public void UpdateWeapon()
		{
			if (!_inited)
			{
				return;
			}

			// Assignments are rebuilt from scratch on every update.
			_sectors.ForEach(s => s.ClearEnemies());

			_enemies.ForEach(e =>
			{
				float dist = Utils.PlaneDistSquared(e.transform.position, this.Ship.transform.position);
				if (dist < _shootingDistSquared)
				{
					for (int i = 0; i < _sectors.Count; i++)
					{
						// Each in-range enemy goes to the first sector that accepts it, so it sits
						// in at most one sector.
						if (_sectors[i].TryAddEnemy(e)) break;
					}
				}
			});

			_sectors.ForEach(s => s.UpdateSector());
		}
		
	}
}
