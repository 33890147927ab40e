using Warship.Models.Data.Ship;
using Common.Models.Data;
using System;
using Warship.Models.Data;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// Part level state.
	/// </summary>
	public class PartLevelState : LevelState {
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		public DateTime? Time { get; set; }

		public PartLevelState() {}

		public PartLevelState(int level) {
			Level = level;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is upgrading.
		/// </summary>
		/// <value><c>true</c> if this instance is upgrading; otherwise, <c>false</c>.</value>
		public bool IsUpgrading(IPlayerData player) {
			// A null Time means no upgrade is pending. Otherwise the part is upgrading while the
			// end time is still after player.Now.
			return Time == null ? false : Time > player.Now;
		}

		/// <summary>
		/// Gets the level.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="player">Player.</param>
		public override int GetLevel (IPlayerData player) {
			// Upgrade raises Level at once, so a pending level is hidden until it completes. For
			// example, with Level 4 and Time still ahead, this returns 3.
			if (IsUpgrading(player)) {
				return Level - 1;
			}

			return Level;
		}

		/// <summary>
		/// Gets the ratio.
		/// </summary>
		/// <returns>The ratio.</returns>
		/// <param name="player">Player.</param>
		/// <param name="nextLevel">Next level.</param>
		public double GetRatio (IPlayerData player, PartLevelData nextLevel) {
			// Time must be set here, or .Value throws. Example: Upgradetime 600 s with 150 s left
			// gives a ratio of 4.
			var time = Time.Value - player.Now;
			return (nextLevel.Upgradetime / time.TotalSeconds);
		}

		/// <summary>
		/// Upgrade the specified player and nextLevel.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="nextLevel">Next level.</param>
		public override void Upgrade (IPlayerData player, PartLevelData nextLevel) {
			// The level is raised first, then the end time is set. GetLevel subtracts one until
			// the time passes, e.g. now + 600 s.
			base.Upgrade(player, nextLevel);
			Time = player.Now.Add(TimeSpan.FromSeconds(nextLevel.Upgradetime));
		}

		/// <summary>
		/// Speedup the specified player and nextLevel.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="nextLevel">Next level.</param>
		public void Speedup (IPlayerData player, PartLevelData nextLevel) {
			// Clearing Time makes the raised level count at once.
			Time = null;
		}
	}
}
