/*
 * Period counter whose stored count survives only for Duration periods after it was last written,
 * then starts again from the value PeriodCounter.UpdateValue builds; reads and changes both apply
 * that rule.
 */
namespace Common.Models.Counter
{
	using System;
	using Common.Models.Data;
	using Common.Models.Results;


	public class AutoresetCounter : PeriodCounter
	{
		public int Duration
		{
			get;
			set;
		}

		public override int GetValue(IPlayerData player)
		{
			var value = player.Read<PeriodCounterValue>(Path);
			var newValue = Update(player, value);
			return newValue.Value;
		}

		private PeriodCounterValue Update(IPlayerData player, PeriodCounterValue value)
		{
			var newValue = UpdateValue(player, value);

			// Keeps the old count while its period plus Duration reaches the new period: stored
			// period 5, Duration 2 keeps it up to period 7 and drops it at 8.
			if (value != null && value.Period + Duration >= newValue.Period)
			{
				newValue.Value = value.Value;
			}

			return newValue;
		}

		public override ITransactionResult Change(IPlayerData player, int increment)
		{
			return player.Transaction<PeriodCounterValue>(Path, value =>
				{
					var newValue = Update(player, value);
					var count = newValue.Value;

					count += increment;
					// A change that would go below zero makes the callback return null instead of
					// a value.
					if (count < 0)
					{
						return null;
					}

					// Increases are capped at Maximum.
					count = Math.Min(Maximum, count);

					newValue.Value = count;
					return newValue;
				});
		}
	}
}
