using Common.Models.Data;
using Common.Models.Counter;

namespace Warship.Models.State.Market {
	/// <summary>
	/// Sales state.
	/// </summary>
	public class SalesState {
		/// <summary>
		/// Gets or sets the sales per day.
		/// </summary>
		/// <value>The sales per day.</value>
		public PeriodCounterValue PerDay { get; set; }
		
		/// <summary>
		/// Gets or sets the starter counter.
		/// </summary>
		/// <value>The starter counter.</value>
		public int StarterCounter { get; set; }
	}
}
