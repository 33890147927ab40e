namespace Common.Models.CommonResources
{
	using System;
	using Common.Models.Data;
	using Common.Models.Results;


	/// <summary>
	/// Resource that refills by one every Period seconds up to Maximum. The player keeps a
	/// RecoveryResourceValue at Path; a player with none has Default.
	/// </summary>
	public class RecoveryResource : ResourceData
	{
		public int Period
		{
			get;
			set;
		}

		public override int GetValue(IPlayerData player)
		{
			var value = player.Read<RecoveryResourceValue>(Path);
			return value == null ? Default : GetValue(player, value);
		}

		public override ITransactionResult Change(IPlayerData player, int count)
		{
			return player.Transaction<RecoveryResourceValue>(Path, value =>
			{
				if (value == null)
				{
					value = new RecoveryResourceValue { Time = player.Now.AddSeconds((Maximum - Default) * Period) };
				}

				Change(player, value, count);
				return value;
			});
		}

		/// <summary>
		/// Each started period still missing counts as one point: with Period 360, 361 seconds
		/// before Time the value is Maximum - 2.
		/// </summary>
		internal int GetValue(IPlayerData player, RecoveryResourceValue value)
		{
			var left = (value.Time - player.Now).TotalSeconds;
			if (left <= 0)
			{
				return Maximum;
			}

			return Math.Max(0, Maximum - (int)Math.Ceiling(left / Period));
		}

		/// <summary>
		/// Moves Time by count periods; the result stays between full (now) and empty.
		/// </summary>
		internal void Change(IPlayerData player, RecoveryResourceValue value, int count)
		{
			var now = player.Now;
			var time = (value.Time > now ? value.Time : now).AddSeconds(-count * Period);
			var empty = now.AddSeconds(Maximum * Period);
			value.Time = time < now ? now : time > empty ? empty : time;
		}
	}

	/// <summary>
	/// The player's side of a recovering resource: Time is when it is full again. The recovery rule
	/// is read from the handbook.
	/// </summary>
	public class RecoveryResourceValue
	{
		/// <summary>
		/// Morale is the one recovering resource.
		/// </summary>
		public const string Resource = "resources/morale";

		public DateTime Time
		{
			get;
			set;
		}

		public int GetValue(IPlayerData player)
		{
			return player.Handbook.Read<RecoveryResource>(Resource).GetValue(player, this);
		}

		public void Change(IPlayerData player, int count)
		{
			player.Handbook.Read<RecoveryResource>(Resource).Change(player, this, count);
		}
	}
}
