namespace Warship.Models.Data.Market
{
  using Common.Models.Data;
  using Common.Models.Condition;
  using Common.Models.Price;
  using Common.Models.Reward;
  using Common.Models.Results;

  /// <summary>
  /// A shop offer: the condition to buy it, its price and its reward.
  /// </summary>
  public class ShopItem
  {
    public Condition Condition { get; set; }
    public Price Price { get; set; }
    public Reward Reward { get; set; }

    public ITransactionResult Buy(IPlayerData player, params object[] options)
    {
      return Buy(player, Condition, Price, Reward, options);
    }

    /// <summary>
    /// A missing condition passes. Payment comes first; a failed payment is returned without
    /// awarding anything.
    /// </summary>
    public static ITransactionResult Buy(IPlayerData player, Condition condition, Price price, Reward reward, params object[] options)
    {
      if (condition != null && !condition.Check(player))
      {
        return new TransactionResult(false, "Condition not met");
      }

      var priceResult = (TransactionResult)price.Pay(player, options);
      if (!priceResult.Success)
      {
        return priceResult;
      }

      return priceResult + reward.Award(player, options);
    }
  }
}
