using Common.Models.Data;
using Common.Models.Condition;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.Data;
using Warship.Models.Data.Tops;
using System.Collections.Generic;
using System;
using Common.Models;

namespace Warship.Models.Tops {
	/// <summary>
	/// Tops data.
	/// </summary>
	public class TopsData : Dictionary<string, TopData> {}

	/// <summary>
	/// Top data.
	/// </summary>
	public class TopData : CachedData {
		
		/// <summary>
		/// Gets or sets the rewards.
		/// </summary>
		/// <value>The rewards.</value>
		public List<Reward> Rewards { get; set; }
		
		/// <summary>
		/// Gets or sets the awarded.
		/// </summary>
		/// <value>The awarded.</value>
		public int Awarded { get; set; }
		
		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		public int Size { get; set; }
		
		/// <summary>
		/// Gets or sets the minimum score.
		/// </summary>
		/// <value>The minimum score.</value>
		public int MinScore { get; set; }
		
		/// <summary>
		/// Gets or sets the condition.
		/// </summary>
		/// <value>The condition.</value>
		public Condition Condition { get; set; }
		
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Warship.Models.Tops.TopData"/> has description.
		/// </summary>
		/// <value><c>true</c> if has description; otherwise, <c>false</c>.</value>
		public bool HasDescription { get { return !String.IsNullOrEmpty(Description); } }

		/// <summary>
		/// Check the specified player.
		/// </summary>
		/// <param name="player">Player.</param>
		public bool Check(IPlayerData player) {
			// Open while the period snapshot exists and its end has not passed. A missing snapshot
			// counts as closed.
			var cachedValue = player.Read<CachedValue>(Path);
			if (cachedValue == null) {
				return false;
			}
			return cachedValue.EndTime >= player.Now;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="player">Player.</param>
		public override int GetValue(IPlayerData player) {
			// Score for the period is the raw counter minus the baseline taken at the period
			// start. For example, a counter of 150 with a baseline of 120 gives 30.
			var value = player.Read<int>(Cache);
			var cached = player.Read<CachedValue>(Path);
			CachedValue cachedValue = null;
			if (cached == null) {
				// With no snapshot yet, the current counter becomes the baseline, so the first
				// call returns 0.
				cachedValue = new CachedValue() { Value = value, EndTime = TopData.NextEnd(FirstEnd, Period) };
				player.Update(Path, cachedValue);
			} else if (cached.EndTime < player.Now) {
				// When the period has ended, a new baseline is taken and the end time moves
				// forward, so earlier progress is dropped.
				cachedValue = new CachedValue() { Value = value, EndTime = TopData.NextEnd(FirstEnd, Period) };
				player.Update(Path, cachedValue);
			} else {
				cachedValue = cached;
			}
			// The result is 0 right after any rebaseline.
			return value - cachedValue.Value;
		}

		/// <summary>
		/// Clear the specified player.
		/// </summary>
		/// <param name="player">Player.</param>
		public void Clear(IPlayerData player) {
			var cachedValue = player.Read<CachedValue>(Path);
			if (cachedValue != null) {
				// Writes only when a snapshot exists, so clearing an empty state makes no update.
				player.Update<CachedValue>(Path, null);
			}
		}

		/// <summary>
		/// Nexts the end.
		/// </summary>
		/// <returns>The end.</returns>
		/// <param name="firstEnd">First end.</param>
		/// <param name="period">Period.</param>
		public static DateTime NextEnd(DateTime firstEnd, int period) {
			// Period is in minutes.
			var span = TimeSpan.FromMinutes(period);
			// Compared in UTC, so FirstEnd is expected in UTC.
			var now = DateTime.Now.ToUniversalTime();
			// Moves forward in whole periods until the time is not before now. Example: FirstEnd
			// day 1 00:00, period 1440, now day 3 10:00 gives day 4 00:00.
			var next = firstEnd;
			while(next < now) next += span;
			return next;
		}
	}
}
