/*
 * Settings for one firing sector: width, start and end angles, cannons and activation time.
 */
using Newtonsoft.Json;

namespace Warship.Runtime.Data.Ship {
	public class FiringSector {
		public int Width { get; set; }
		public int StartAngle { get; set; }
		public int EndAngle { get; set; }
		public int CannonCount { get; set; }
		public int ActivationTime { get; set; }
	}
}
