using Warship.Models.Data.Ship;
using Common.Models.Data;
using System;
using Warship.Models.Data;
using Warship.Runtime.State.Resources;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// Cannon state.
	/// </summary>
	public class CannonState {

		/// <summary>
		/// All three upgrade tracks start as plain LevelState at level 0. Each one levels up on its
		/// own. Instances read from stored data may replace them.
		/// </summary>
		public CannonState() {
			Range = new LevelState();
			Damage = new LevelState();
			Reload = new LevelState();
		}

		/// <summary>
		/// Gets or sets the range.
		/// </summary>
		/// <value>The range.</value>
		public LevelState Range { get; set; }
		
		/// <summary>
		/// Gets or sets the damage.
		/// </summary>
		/// <value>The damage.</value>
		public LevelState Damage { get; set; }
		
		/// <summary>
		/// Gets or sets the reload.
		/// </summary>
		/// <value>The reload.</value>
		public LevelState Reload { get; set; }
	}
}
