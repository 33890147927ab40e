/*
 * Plain settings for one consumable: name, duration, reload and amount.
 */
using Newtonsoft.Json;

namespace Warship.Runtime.Data {
	public class ConsumableResource {
		public string Name { get; set; }
		public int Duration { get; set; }
		public int Reload { get; set; }
		public int Amount { get; set; }
	}
}
