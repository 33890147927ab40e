namespace Warship.Models.Data.Market
{
  using Common.Models.Data;
  using Common.Models.Condition;
  using Common.Models.Price;
  using Common.Models.Reward;
  using Common.Models.Results;
  using Warship.Models.Data.Skins;

  /// <summary>
  /// A shop offer: the condition to buy it, its price and its reward.
  /// </summary>
  public class ShopItem
  {
    public Condition Condition { get; set; }
    public Price Price { get; set; }
    public Reward Reward { get; set; }

    public ITransactionResult Buy(IPlayerData player)
    {
      return Buy(player, Condition, Price, Reward);
    }

    /// <summary>
    /// A missing condition passes; then SkinItemData.Buy pays and, when paid, awards.
    /// </summary>
    public static ITransactionResult Buy(IPlayerData player, Condition condition, Price price, Reward reward, params object[] options)
    {
      if (condition != null && !condition.Check(player))
      {
        return new TransactionResult(false, "Condition not met");
      }

      return SkinItemData.Buy(player, price, reward, options);
    }
  }
}
