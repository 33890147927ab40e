/*
 * Base condition that always passes; subclasses override Check with their own tests on player
 * data.
 */
namespace Common.Models.Condition
{
	using System.Collections.Generic;
	using Common.Models.Data;


	public class Condition : ICondition
	{
		public Condition()
		{
		}

		/// <summary>
		/// The "type" entry must be present and hold a string or null, or the cast fails.
		/// </summary>
		public Condition(IDictionary<string, object> data)
		{
			Type = (string)data["type"];
		}

		public string Type
		{
			get;
			set;
		}

		public virtual bool Check(IPlayerData player)
		{
			return true;
		}
	}
}
