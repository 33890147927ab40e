/*
 * Defines a chest that is bought and opened in one step: the price is paid first, and only if
 * payment succeeds is the reward awarded, followed by the bonus when one is set, with all results
 * added into one TransactionResult.
 */
namespace Warship.Models.Data.Chest
{
  using Common.Models.Data;
  using Common.Models.Reward;
  using Common.Models.Results;
  using Common.Models.Price;
  using Warship.Models.Rewards;
  
  public class ChestData
  {
    public string Name { get; set; }
    public Price Price { get; set; }
    public Reward Reward { get; set; }
    public Reward Bonus { get; set; }

    public ITransactionResult Open(IPlayerData player, params object[] options)
    {
      return Open(player, Price, Reward, Bonus, options);
    }

    public static ITransactionResult Open(IPlayerData player, Price price, Reward reward, Reward bonus, params object[] options)
    {
      var result = (TransactionResult)price.Pay(player, options);
      if (!result.Success)
      {
        return result;
      }

      // The options reach only the payment; awards are made without them.
      result += (TransactionResult)reward.Award(player);

      if (bonus != null)
      {
        result += (TransactionResult)bonus.Award(player);
      }

      return result;
    }
  }
}
