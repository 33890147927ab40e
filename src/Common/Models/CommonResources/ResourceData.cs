/*
 * Abstract base for a configured player resource: a storage path, a cap and a default value, with
 * subclasses deciding how the value is read and how a change is applied.
 */
namespace Common.Models.CommonResources
{
	using Common.Models.Counter;
	using Common.Models.Data;
	using Common.Models.Results;


	public abstract class ResourceData
	{
		public string Path
		{
			get;
			set;
		}

		public int Maximum
		{
			get;
			set;
		}

		public int Default
		{
			get;
			set;
		}

		public abstract int GetValue(IPlayerData player);

		/// <summary>
		/// Unlike Resource.Change, this reports the outcome as an ITransactionResult.
		/// </summary>
		public abstract ITransactionResult Change(IPlayerData player, int count);
	}
}
