using Warship.Models.Data;

namespace Warship.Models.State.Resources {
	/// <summary>
	/// Money.
	/// </summary>
	public class Money {
		
		/// <summary>
		/// Gets or sets the gold.
		/// </summary>
		/// <value>The gold.</value>
		public int Gold { get; set; }
		
		/// <summary>
		/// Gets or sets the silver.
		/// </summary>
		/// <value>The silver.</value>
		public int Silver { get; set; }
		
		/// <summary>
		/// Gets or sets the point.
		/// </summary>
		/// <value>The point.</value>
		public int Point { get; set; }
	}
}
