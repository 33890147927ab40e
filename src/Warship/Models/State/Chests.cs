using Warship.Models.Data;
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Condition;
using Common.Models.Results;

namespace Warship.Models.State {
	/// <summary>
	/// Chest counts held by the player, one counter per chest grade. ChestStatistics keeps the same
	/// four grades in reverse order, so match them by name, not by position.
	/// </summary>
	public class Chests {
		
		/// <summary>
		/// Gets or sets the bronze.
		/// </summary>
		/// <value>The bronze.</value>
		public int Bronze { get; set; }
		
		/// <summary>
		/// Gets or sets the silver.
		/// </summary>
		/// <value>The silver.</value>
		public int Silver { get; set; }
		
		/// <summary>
		/// Gets or sets the gold.
		/// </summary>
		/// <value>The gold.</value>
		public int Gold { get; set; }
		
		/// <summary>
		/// Gets or sets the vip.
		/// </summary>
		/// <value>The vip.</value>
		public int Vip { get; set; }
	}
}
