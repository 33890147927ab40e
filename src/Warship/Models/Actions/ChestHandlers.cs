/*
 * Opens one chest of the given name for a player. If the count stored at chests/{name} is
 * positive, it grants the reward of the handbook chest at the same path and writes the count back
 * reduced by one, so 3 becomes 2. It returns both results joined with +.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Chest;

namespace Warship.Models.Actions
{
	internal class ChestHandlers
	{
		public static ITransactionResult OpenChestOld(IPlayerData player, string chestName)
		{
		    var chestCountPath = $"chests/{chestName}";
		    var count = player.Read<int?>(chestCountPath);
		    if (!count.HasValue || (count.HasValue && count.GetValueOrDefault() <= 0))
		    {
                return new TransactionResult(false, "No chest");
		    }
		    
		    var chest = player.Handbook.Read<ChestData>($"chests/{chestName}");
			var rewardResult = (TransactionResult)chest.Reward.Award(player);
            count -= 1;
		    var countResult = (TransactionResult)player.Update(chestCountPath, count);
			return rewardResult + countResult;
		}
	}
}
