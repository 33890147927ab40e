/*
 * Player-controlled ship entity that spends the stock held in its Ammo and Consumables objects.
 * Shooting goes through the shared gun logic, with bombs also limited by stock; consumables are
 * limited by stock and, for planks and sailcloth, by a per-type cooldown kept in this instance.
 */
using Warship.Runtime.Data;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.State.Resources;

namespace Warship.Runtime.Entity {
	public class ActorEntity : PlayerEntity {
		/// <summary>
		/// Each holds the earliest time at which that consumable may be used again, starting at 0.
		/// </summary>
		private int _lastPlankConsume;
		private int _lastSailConsume;
		
		public ActorEntity(ShipEntity ship, Ammo ammo, Consumables consumables, Buffs buffs) : base(ship) {
			Ammo = ammo;
			Consumables = consumables;
			Buffs = buffs;
		}

		public Ammo Ammo { get; private set; }
		public Consumables Consumables { get; private set; } 
		public Buffs Buffs { get; private set; }


		public override bool Shoot(Broadside broadside, CannonballType ammo, int now, int ttl) {
			if (ammo == CannonballType.Bomb) {
				if (Ammo.Bomb <= 0) {
					return false;
				}
				
				// The bomb is deducted only after the guns accept the shot, so a refused shot
				// keeps its ammo.
				if (!_guns.AddShoot(broadside, ammo, now, ttl)) {
					return false;
				}

				Ammo.Bomb -= 1;
				return true;
			}

			return _guns.AddShoot(broadside, ammo, now, ttl);
		}

		public override bool CanHit(CannonballType cannonball, PartType part, int now) {
			return _guns.CheckHit(cannonball, part, now);
		}

		public override bool ApplyConsume(WorldEntity world, ConsumeType type) {
			if (!IsAlive) {
				return false;
			}

			var now = world.Now;
			var consumableInfo = world.Consumables[(byte)type];

			switch(type) {
				case ConsumeType.Plank:
					if (_lastPlankConsume > now) {
						return false;
					}

					if (Consumables.Plank <= 0) {
						return false;
					}

					Consumables.Plank -= 1;
					// Lock covers duration plus reload, scaled by 1000 into now's units: duration
					// 5, reload 10 at now 2000 gives 17000.
					_lastPlankConsume = now + (consumableInfo.Duration + consumableInfo.Reload) * 1000;
					Ship.Hull.Restore(consumableInfo.Amount, now, consumableInfo.Duration * 1000);

					break;
				case ConsumeType.Sailcloth:
					if (_lastSailConsume > now) {
						return false;
					}

					if (Consumables.Sailcloth <= 0) {
						return false;
					}
					Consumables.Sailcloth -= 1;
					_lastSailConsume = now + (consumableInfo.Duration + consumableInfo.Reload) * 1000;
					Ship.Sail.Restore(consumableInfo.Amount, now, consumableInfo.Duration * 1000);
					break;
				// Speed buff has no cooldown here; only its stock is checked and reduced.
				case ConsumeType.SpeedBuff:
					if (Consumables.SpeedBuff <= 0) {
						return false;
					}

					Consumables.SpeedBuff -= 1;
				break;
			}

			// Any other consume type changes nothing but still reports success.
			return true;
		}
	}
}
