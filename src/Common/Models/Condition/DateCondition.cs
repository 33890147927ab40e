/*
 * Condition that passes while the player's current time lies inside a date window.
 */
namespace Common.Models.Condition
{
	using System;
	using Common.Models.Data;


	public class DateCondition : Condition
	{
		public DateTime StartDate
		{
			get;
			set;
		}

		public DateTime EndDate
		{
			get;
			set;
		}

		public override bool Check(IPlayerData player)
		{
			DateTime now = player.Now;
			// The start is exclusive: a time equal to StartDate fails.
			var after = now > StartDate;
			// An EndDate at or below DateTime.MinValue, such as the default, means the window
			// never ends.
			var before = EndDate <= DateTime.MinValue || now < EndDate;
			return after && before;
		}
	}
}
