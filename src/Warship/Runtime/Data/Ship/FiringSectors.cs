/*
 * Holds the four sectors of a ship; the cannon total sums them.
 */
using Newtonsoft.Json;

namespace Warship.Runtime.Data.Ship {
	public class FiringSectors {
		public FiringSector Front { get; set; }
		public FiringSector Back { get; set; }
		public FiringSector Left { get; set; }
		public FiringSector Right { get; set; }

		public int GetTotalCannons() {
			// Throws if any of the four sectors is null.
			return Front.CannonCount + Back.CannonCount + Left.CannonCount + Right.CannonCount;
		}
	}
}
