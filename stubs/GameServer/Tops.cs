// Stand-in for the game's backend: the leaderboards, built from the stored players.
using System;
using System.Linq;
using Common.Client.Data;
using Common.Models.Data;
using Common.Models.Top;
using Newtonsoft.Json.Linq;
using Warship.Models.Tops;

namespace GameServer
{
	/// <summary>
	/// A player is on a board once the board's snapshot (tops/&lt;name&gt;) of this period is in the profile; the
	/// score is the board's counter (e.g. statistics/damage) less the snapshot (TopData.GetValue).
	/// </summary>
	sealed class Tops : ITops
	{
		readonly Handbook handbook;
		readonly Players players;

		public Tops(Handbook handbook, Players players)
		{
			this.handbook = handbook;
			this.players = players;
		}

		/// <summary>The replay of "/tops enter": takes the snapshot as the client did and says whether the score counts.</summary>
		public bool Enter(IPlayerData player, string topName)
		{
			return handbook.Data.Read<TopData>("tops/" + topName).GetValue(player) >= 1;
		}

		/// <summary>The board's best players of this period, at most its size; null for an unknown board.</summary>
		public TopState GetTop(string topName)
		{
			var tops = handbook.Data.Read<TopsData>("tops");
			TopData data;
			if (!tops.TryGetValue(topName, out data))
				return null;

			var state = new TopState { Name = topName, MinScore = data.MinScore, EndTime = TopData.NextEnd(data.FirstEnd, data.Period) };
			var entries = players.Accounts.Select(account =>
			{
				// TopData.GetValue takes a new snapshot where there is none of this period: on a copy, so the board only reads.
				var player = new PlayerData((JObject)players.Profiles[account.Id].DeepClone(), handbook.Data, this);
				return new PlayerTopState { ProfileToken = account.ProfileToken, PlayerId = account.Id, Name = player.Read<string>("name"), Score = data.GetValue(player) };
			});
			foreach (var entry in entries.Where(e => e.Score >= Math.Max(1, data.MinScore)).OrderByDescending(e => e.Score).Take(data.Size))
				state.Players[entry.PlayerId] = entry;
			return state;
		}
	}
}
