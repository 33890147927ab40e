/*
 * Abstract counter with a type tag, whose subclasses read and change a per-player integer.
 */
namespace Common.Models.Counter
{
	using Common.Models.Data;
	using Common.Models.Results;


	public abstract class Counter : ICounter
	{
		public string Type
		{
			get;
			set;
		}

		public abstract int GetValue(IPlayerData player);

		public abstract ITransactionResult Change(IPlayerData player, int increment);
	}
}
