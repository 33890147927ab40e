using Warship.Models.Data.Ship;
using Common.Models.Data;
using Warship.Models.Data;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// Level state.
	/// </summary>
	public class LevelState {

		/// <summary>
		/// Gets or sets the level.
		/// </summary>
		/// <value>The level.</value>
		public int Level { get; set; }

		/// <summary>
		/// Gets the level.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="player">Player.</param>
		public virtual int GetLevel(IPlayerData player) {
			// The base level does not depend on time, so the player argument is ignored here.
			// PartLevelState overrides this to hide a level that is still upgrading.
			return Level;
		}

		/// <summary>
		/// Upgrade the specified player and nextLevel.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="nextLevel">Next level.</param>
		public virtual void Upgrade(IPlayerData player, PartLevelData nextLevel = null) {
			// Takes effect at once. nextLevel may be null for this base form.
			Level ++;
		}
	}
}
