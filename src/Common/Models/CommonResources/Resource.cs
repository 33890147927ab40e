/*
 * Abstract player resource whose subclasses read and change an integer value stored in the
 * player's data.
 */
namespace Common.Models.CommonResources
{
	using Common.Models.Data;

	public abstract class Resource
	{
		public abstract int GetValue(IPlayerData player);

		public abstract void Change(IPlayerData player, int count);
	}
}
