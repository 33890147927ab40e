/*
 * Groups a ship entity with its category and an accuracy value.
 */
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Data.Ship;

namespace Warship.Runtime.Data {
	public class FleetItemData {
		public double Accuracy { get; set; }
		public ShipCategory Category { get; set; }
		public ShipEntity Ship { get; set; }
	}
}
