using Warship.Models.Data;
using Warship.Runtime.State.Resources;
using System;
using System.Collections.Generic;

namespace Warship.Models.State {
	/// <summary>
	/// Consumables statistics.
	/// </summary>
	public class ConsumablesStatistics : Consumables {
	}

	/// <summary>
	/// Chest statistics.
	/// </summary>
	public class ChestStatistics {		
		/// <summary>
		/// Gets or sets the vip.
		/// </summary>
		/// <value>The vip.</value>
		public int Vip { get; set; }
		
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
		/// Gets or sets the bronze.
		/// </summary>
		/// <value>The bronze.</value>
		public int Bronze { get; set; }
	}

	/// <summary>
	/// Mode statistic.
	/// </summary>
	public class ModeStatistic {
		
		/// <summary>
		/// Gets or sets the kills.
		/// </summary>
		/// <value>The kills.</value>
		public int Kills { get; set; }
		
		/// <summary>
		/// Gets or sets the wins.
		/// </summary>
		/// <value>The wins.</value>
		public int Wins { get; set; }
	}

	/// <summary>
	/// Ship statistic.
	/// </summary>
	public class ShipStatistic {
		
		/// <summary>
		/// Gets or sets the battles.
		/// </summary>
		/// <value>The battles.</value>
		public int Battles { get; set; }
		
		/// <summary>
		/// Gets or sets the damage.
		/// </summary>
		/// <value>The damage.</value>
		public int Damage { get; set; }
		
		/// <summary>
		/// Gets or sets the kills.
		/// </summary>
		/// <value>The kills.</value>
		public int Kills { get; set; }
		
		/// <summary>
		/// Gets or sets the wins.
		/// </summary>
		/// <value>The wins.</value>
		public int Wins { get; set; }
		
		/// <summary>
		/// Gets or sets the winning streak.
		/// </summary>
		/// <value>The winning streak.</value>
		public int WinningStreak { get; set; }
	}

	/// <summary>
	/// Statistics.
	/// </summary>
	public class Statistics {
		
		/// <summary>
		/// Gets or sets the initialize time.
		/// </summary>
		/// <value>The initialize time.</value>
		public DateTime InitializeTime { get; set; }
		
		/// <summary>
		/// Gets or sets the last login time.
		/// </summary>
		/// <value>The last login time.</value>
		public DateTime LastLoginTime { get; set; }
		
		/// <summary>
		/// Gets or sets the last donate.
		/// </summary>
		/// <value>The last donate.</value>
		public DateTime LastDonate { get; set; }

		/// <summary>
		/// Gets or sets the accuracy.
		/// </summary>
		/// <value>The accuracy.</value>
		public int Accuracy { get; set; }
		
		/// <summary>
		/// Gets or sets the consumables.
		/// </summary>
		/// <value>The consumables.</value>
		public ConsumablesStatistics Consumables { get; set; }
		
		/// <summary>
		/// Gets or sets the battles.
		/// </summary>
		/// <value>The battles.</value>
		public int Battles { get; set; }
		
		/// <summary>
		/// Gets or sets the damage.
		/// </summary>
		/// <value>The damage.</value>
		public int Damage { get; set; }
		
		/// <summary>
		/// Gets or sets the kills.
		/// </summary>
		/// <value>The kills.</value>
		public int Kills { get; set; }
		
		/// <summary>
		/// Gets or sets the wins.
		/// </summary>
		/// <value>The wins.</value>
		public int Wins { get; set; }
		
		/// <summary>
		/// Gets or sets the winning streak.
		/// </summary>
		/// <value>The winning streak.</value>
		public int WinningStreak { get; set; }
		
		/// <summary>
		/// Gets or sets the hits.
		/// </summary>
		/// <value>The hits.</value>
		public int Hits { get; set; }
		
		/// <summary>
		/// Gets or sets the shoots.
		/// </summary>
		/// <value>The shoots.</value>
		public int Shoots { get; set; }

		/// <summary>
		/// Gets or sets the chests.
		/// </summary>
		/// <value>The chests.</value>
		public ChestStatistics Chests { get; set; }

		/// <summary>
		/// Gets or sets the modes.
		/// </summary>
		/// <value>The modes.</value>
		public Dictionary<int, ModeStatistic> Modes { get; set; }

		/// <summary>
		/// Gets or sets the ships.
		/// </summary>
		/// <value>The ships.</value>
		public Dictionary<int, ShipStatistic> Ships { get; set; }

		/// <summary>
		/// Builds the chest, mode and ship tables so counters can be written without null checks.
		/// </summary>
		public Statistics() {
			Chests = new ChestStatistics();
			Modes = new Dictionary<int, ModeStatistic>();
			Ships = new Dictionary<int, ShipStatistic>();
		}
	}
}
