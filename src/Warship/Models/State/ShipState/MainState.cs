using Common.Models.Data;
using Warship.Models.Data;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// Main battery state.
	/// </summary>
	public class MainState : MountState {
		/// <summary>
		/// The ft42.
		/// </summary>
		public CannonState Ft42 { get; set; }
		
		/// <summary>
		/// The ft36.
		/// </summary>
		public CannonState Ft36 { get; set; }
	}
}
