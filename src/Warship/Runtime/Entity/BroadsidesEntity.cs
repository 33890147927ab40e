using System.Collections.Generic;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Data.Ship;

namespace Warship.Runtime.Entity {
	/*
	 * This class handles discharged broadsides 
	 * Brodside is a group of cannon balls with the same reload time, may be fired only after last shoot is finished
	 * */
	internal class BroadsidesEntity {
		private readonly Dictionary<Broadside, int[]> _broadsides;
		private readonly int _reload;
		
		/// <summary>
		/// One slot per cannon holds the time it is next free. The reload is in ms.
		/// </summary>
		public BroadsidesEntity (int reload, FiringSectors fs) {
			_reload = reload;
			_broadsides = new Dictionary<Broadside, int[]> ();
			_broadsides [Broadside.Left] = new int[fs.Left.CannonCount];
			_broadsides [Broadside.Right] = new int[fs.Right.CannonCount];
			_broadsides [Broadside.Front] = new int[fs.Front.CannonCount];
			_broadsides [Broadside.Back] = new int[fs.Back.CannonCount];

			// Every slot starts at 0, so all cannons can fire from the start.
			SetAllNextFree (0);
		}

		private void SetAllNextFree (int ttl) {
			foreach (var broadside in _broadsides.Values) {
				for (var i = 0; i < broadside.Length; i++) {
					broadside [i] = ttl;
				}
			}
		}

		/// <summary>
		/// Shoot from specified broadside.
		/// </summary>
		/// <param name="broadside">Broadside.</param>
		/// <param name="now">Current time</param>
		public bool Shoot (Broadside broadside, int now) {
			var cannons = _broadsides [broadside];
			for (var i = 0; i < cannons.Length; i++) {
				// Takes the first free cannon. Example: reload 3000 with 2 cannons. Shots at 1 and
				// 2 pass, and a third shot is refused until after 3001.
				if (cannons [i] < now) {
					cannons [i] = now + _reload;
					return true;
				}
			}

			return false;
		}
	}
}
