/*
 * Represents one firing side of a ship: Init binds it to the ship's sector data, AddGun groups
 * guns into squads, and the reload and readiness queries go over those squads.
 */
namespace DrataVia
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Warship.Runtime.Data.Ship;
	using Warship.Runtime.Entity.Plain;


	public class WeaponSector : BaseObj
	{
		/// <summary>
		/// Filled only by AddGun and emptied on despawn.
		/// </summary>
		private List<GunSquad> squads = new List<GunSquad>();

		public Ship Ship
		{
			get;
			private set;
		}

		public Broadside Type
		{
			get;
			private set;
		}

		public FiringSector Data
		{
			get;
			private set;
		}

		public double Width
		{
			get { return this.Data.Width; }
		}

		public int MinAngle
		{
			get { return this.Data.StartAngle; }
		}

		public int MaxAngle
		{
			get { return this.Data.EndAngle; }
		}

		public int Prepare
		{
			get { return this.Data.ActivationTime; }
		}

		public List<GunSquad> Squads
		{
			get { return this.squads; }
		}

		/// <summary>
		/// Picks the side's firing sector from the ship's dummy data and returns itself so a spawn
		/// can chain into Init; any other side value throws.
		/// </summary>
		public WeaponSector Init(Ship ship, Broadside type)
		{
			this.Ship = ship;
			this.Type = type;

			switch (type)
			{
				case Broadside.Front:
					this.Data = ship.Dummy.FiringSectors.Front;
					break;
				case Broadside.Right:
					this.Data = ship.Dummy.FiringSectors.Right;
					break;
				case Broadside.Back:
					this.Data = ship.Dummy.FiringSectors.Back;
					break;
				case Broadside.Left:
					this.Data = ship.Dummy.FiringSectors.Left;
					break;
				default:
					throw new Exception(string.Format("Unknown Sector Type \"{0}\"", type));
			}
			return this;
		}

		/// <summary>
		/// Returns the longest reload among squads, using each squad's ReloadTime or, without
		/// discharge time, its ship's main reload; with no squads it returns 0.
		/// </summary>
		public float GetMaximumReloadTime(bool withDischargeTime = true)
		{
			float t = 0;
			for (int i = 0; i < this.squads.Count; i++)
			{
				if (withDischargeTime)
				{
					if (this.squads[i].ReloadTime > t)
					{
						t = this.squads[i].ReloadTime;
					}
				}
				else
				{
					if ((float)this.squads[i].Ship.Dummy.Main.Reload > t)
					{
						t = (float)this.squads[i].Ship.Dummy.Main.Reload;
					}
				}
			}

			return t;
		}

		protected override void OnDespawn()
		{
			this.Ship = null;
			// MaxSide marks the sector as unbound until the next Init.
			this.Type = Broadside.MaxSide;
			this.Data = null;

			// Squads are despawned before the list is cleared so none remain active without an
			// owner.
			foreach (var squad in this.squads)
			{
				squad.Despawn();
			}

			this.squads.Clear();
		}

		public void AddGun(GunView gun)
		{
			GunSquad squad;

			// Fills the last squad until it is full, then spawns a new squad under this transform
			// for the same ship and side.
			if (this.squads.Count > 0 && !this.squads[this.squads.Count - 1].IsFull)
			{
				squad = this.squads[this.squads.Count - 1];
			}
			else
			{
				squad = Boot.Spawn<GunSquad>(this.transform).Init(this.Ship, this.Type);
				this.squads.Add(squad);
			}

			squad.AddGun(gun);
		}

		public void ReloadAllSquads()
		{
			for (int i = 0; i < this.squads.Count; i++)
			{
				this.squads[i].Reload();
			}
		}

		public bool ContainsAngle(float angle)
		{
			// When start is above end the sector wraps past zero: start 300 and end 60 contain 350
			// and 30 but not 180; both bounds are inclusive.
			if (this.Data.StartAngle < this.Data.EndAngle)
			{
				return angle >= this.Data.StartAngle && angle <= this.Data.EndAngle;
			}
			else
			{
				return angle >= this.Data.StartAngle || angle <= this.Data.EndAngle;
			}
		}

		/// <summary>
		/// Returns the first ready squad in list order, or null when none is ready.
		/// </summary>
		public GunSquad FindReadySquad()
		{
			for (int i = 0; i < this.squads.Count; ++i)
			{
				if (this.squads[i].IsReady)
				{
					return this.squads[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a new list on each call, empty when none are ready.
		/// </summary>
		public List<GunSquad> FindReadySquads()
		{
			List<GunSquad> readySquads = new List<GunSquad>();

			for (int i = 0; i < this.squads.Count; ++i)
			{
				var squad = this.squads[i];
				if (squad.IsReady)
				{
					readySquads.Add(squad);
				}
			}
			return readySquads;
		}

		public void UpdateSector()
		{
			for (int i = 0; i < this.squads.Count; i++)
			{
				this.squads[i].UpdateSquad();
			}
		}

		/// <summary>
		/// Also true when the sector has no squads.
		/// </summary>
		public bool IsTotallyReady()
		{
			for (int i = 0; i < this.squads.Count; i++)
			{
				if (!this.squads[i].IsReady)
				{
					return false;
				}
			}
			return true;
		}
	}
}
