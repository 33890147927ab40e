using Common.Models.Data;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// Support battery state.
	/// </summary>
	public class SupportState : MountState {
		/// <summary>
		/// Gets or sets the ft14.
		/// </summary>
		/// <value>The ft14.</value>
		public CannonState Ft14 { get; set; }
		
		/// <summary>
		/// Gets or sets the ft8.
		/// </summary>
		/// <value>The ft8.</value>
		public CannonState Ft8 { get; set; }
	}
}
