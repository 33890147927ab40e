using Warship.Runtime.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Entity {
	/// <summary>
	/// GunsEntity
	/// </summary>
	/// <remarks>
	/// This class represents all cannons of ship (main, support) and handles all fires from them.
	/// Also this class handles discharged broadsides and cannon balls
	/// By term "broadside" means a linear group of the cannons of various caliber.
	/// Each shot of the salvo must match a special condition - enemy for the time flight should not move far and
	/// stay in its siding area. Therefore, for each time interval and for each witness is a queue of shots
	/// where each shot corresponds to the time the shot flight and specify the type of target (ship, ...)
	/// Queue Data Type: int (queue of TTL)
	/// </remarks>
	public class GunsEntity {
		private readonly ShipEntity _ship;
		private readonly BroadsidesEntity _broadsides;
		private readonly Dictionary<CannonballType, Queue<int>> _shoots;
		private int _supportActivate;

		public GunsEntity(ShipEntity ship) {
			_ship = ship;
			// Main reload is in seconds and is floored to whole milliseconds.
			_broadsides = new BroadsidesEntity((int)Math.Floor(_ship.Main.Reload * 1000), _ship.FiringSectors);
			// Every cannonball type needs a queue, or the indexer throws in AddShoot and CheckHit.
			_shoots = new Dictionary<CannonballType, Queue<int>> {
				{ CannonballType.Support, new Queue<int>() },
				{ CannonballType.Bomb, new Queue<int>() },
				{ CannonballType.Normal, new Queue<int>() },
				{ CannonballType.Chain, new Queue<int>() },
			};
		}

		public bool AddShoot(Broadside broadside, CannonballType ammo, int now, int ttl) {
			if (ammo == CannonballType.Support) {
				if (_supportActivate > now) {
					return false;
				}

				// Support guns share one cooldown, kept apart from the main broadsides.
				_supportActivate = (int)(now + _ship.Support.Reload * 1000);
			} else {
				//Main battery handling
				if (!_broadsides.Shoot(broadside, now)) {
					return false;
				}
			}

			// A shot is recorded only after its cooldown check passes. ttl is when the shot
			// expires.
			_shoots[ammo].Enqueue(ttl);
			return true;
		}

		public bool CheckHit(CannonballType cannonball, PartType part, int now) {
			var shoots = _shoots[cannonball];
			// Expired shots are dropped. The first live shot is used up, so each shot can count
			// for only one hit.
			while(shoots.Count > 0) {
				var ttl = shoots.Dequeue();
				if (ttl > now) {
					return true;
				}
			}

			return false;
		}
	}
}
