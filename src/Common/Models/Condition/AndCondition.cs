/*
 * Composite condition that passes only when every child condition passes for the player.
 */
namespace Common.Models.Condition
{
	using System.Collections.Generic;
	using System.Linq;
	using Common.Models.Data;


	public class AndCondition : Condition
	{
		public List<Condition> Conditions
		{
			get;
			set;
		}

		public override bool Check(IPlayerData player)
		{
			// All stops at the first failing child and returns true for an empty list; a null list
			// makes it throw.
			return this.Conditions.All(condition => condition.Check(player));
		}
	}
}
