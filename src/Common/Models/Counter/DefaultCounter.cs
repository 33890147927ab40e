/*
 * Concrete Counter subtype that can be created directly, unlike the abstract Counter, and
 * overrides both operations.
 */
namespace Common.Models.Counter
{
	using System;
	using Common.Models.Data;
	using Common.Models.Results;


	public class DefaultCounter : Counter
	{
		public override int GetValue(IPlayerData player)
		{
			throw new NotImplementedException();
		}

		public override ITransactionResult Change(IPlayerData player, int increment)
		{
			throw new NotImplementedException();
		}
	}
}
