/*
 * Condition whose outcome is the fixed Flag, whatever the player's state.
 */
namespace Common.Models.Condition
{
	using Common.Models.Data;


	public class BoolCondition : Condition
	{
		public bool Flag
		{
			get;
			set;
		}

		public override bool Check(IPlayerData player)
		{
			return Flag;
		}
	}
}
