/*
 * Describes a sortable purchasable item; Buy passes its condition, price and reward, plus any
 * options, to ShopItem.Buy, which does the work.
 */
namespace Warship.Models.Data.Market
{
  using Common.Models.Data;
  using Common.Models.Condition;
  using Common.Models.Price;
  using Common.Models.Reward;
  using Common.Models.Results;
  using Warship.Models.Prices;

  public class PurchaseItem : ISortable
  {
    public int Sort {get; set;}
    public int Bonus { get; set;}
    public string Template { get; set; }
    public RealPrice Price { get; set; }
    public Condition Condition { get; set; }
    public Reward Reward { get; set; }
	  
    public ITransactionResult Buy(IPlayerData player, params object[] options)
    {
      return ShopItem.Buy(player, Condition, Price, Reward, options);
    }
  }
}
