/*
 * Property bags for cannonball settings: CannonballTypes holds one attribute set for each of four
 * kinds, and each set carries separate multiplier pairs under Hull and Sail.
 */
using Newtonsoft.Json;

namespace Warship.Runtime.Data {
	public class CannonballDamageMultiplier {

		public double Hull { get; set; }
		public double Sail { get; set; }

	}

	public class CannonballAttribute {

		public string Name { get; set; }
		public double Dispersion { get; set; }
		public int Speed { get; set; }
		public int MinDamage { get; set; }
		public int EffectiveDamage { get; set; }
		public CannonballDamageMultiplier Hull { get; set; }
		public CannonballDamageMultiplier Sail { get; set; }

	}

	public class CannonballTypes {

		public CannonballAttribute Bomb { get; set; }
		public CannonballAttribute Normal { get; set; }
		public CannonballAttribute Chain { get; set; }
		public CannonballAttribute Support { get; set; }

	}
}
