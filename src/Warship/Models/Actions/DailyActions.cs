/*
 * Exposes the daily gift as a "take" action. It reads awards/daily from the handbook and lets that
 * data grant the reward, with an optional commercial flag.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data;

namespace Warship.Models.Actions
{
	public class DailyActions: ActionNode
	{
		public DailyActions() : base(false)
		{
			AddAction("take", TakeDailyReward);
		}

	    private ITransactionResult TakeDailyReward(IPlayerData player, object[] args)
	    {
	        bool commercial = false;
	        // Missing or empty args mean a non-commercial take. A non-empty array must hold a
	        // boxed bool at index 0, or the cast throws.
	        if (args != null && args.Length > 0)
	        {
	            commercial = (bool)args[0];
	        }
            return Take(player, commercial);
	    }
	    
	    public ITransactionResult TakeDailyReward(IPlayerData player, bool commercial = false)
		{
		    var result = Take(player, commercial);
		    if (result.Success)
		        RemoteCall("take", commercial);
		    return result;
		}

	    private ITransactionResult Take(IPlayerData player, bool commercial)
	    {
	        var dailyGift = player.Handbook.Read<Data.Awards.DailyGiftData>("awards/daily");
	        return dailyGift.Take(player, commercial);
	    }
	}
}
