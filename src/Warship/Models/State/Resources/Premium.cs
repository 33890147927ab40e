using Warship.Models.Data;
using Common.Models.Data;
using System;

namespace Warship.Models.State.Resources {
	/// <summary>
	/// Premium.
	/// </summary>
	public class Premium {

		/// <summary>
		/// Gets or sets the end time.
		/// </summary>
		/// <value>The end time.</value>
		public DateTime EndTime { get; set; }

		#region Methods

		/// <summary>
		/// Returns true if premium is activated otherwise returns false
		/// </summary>
		/// <param name="player">Player.</param>
		public bool IsActive(IPlayerData player) {
			// Active only while the end time is strictly after the player's current time.
			return EndTime > player.Now;
		}

		#endregion

	}
}
