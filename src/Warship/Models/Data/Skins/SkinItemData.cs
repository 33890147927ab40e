/*
 * Describes a sortable skin or flag item: Buy pays the price and, only if payment succeeds, awards
 * the reward, returning both results added together.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Warship.Models.Data.Skins
{
  using Common.Models.Price;
  using Common.Models.Reward;

  public class SkinItemData : ISortable
  {
    public int Sort { get; set; }
    public Price Price { get; set; }
    public Reward Reward { get; set; }
    
    /// <summary>
    /// Passes no options to the price or the reward.
    /// </summary>
    public ITransactionResult Buy(IPlayerData player)
    {
      return Buy(player, Price, Reward);
    }

    public static ITransactionResult Buy(IPlayerData player, Price price, Reward reward, params object[] options)
    {
      var priceResult = (TransactionResult)price.Pay(player, options);
      if (!priceResult.Success)
      {
        return priceResult;
      }

      var rewardResult = (TransactionResult)reward.Award(player, options);

      return priceResult + rewardResult;
    }
  }
}
