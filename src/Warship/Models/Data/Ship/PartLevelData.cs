/*
 * Fields shared by every part level: upgrade time, price and instant price.
 */
using Common.Models.Price;

namespace Warship.Models.Data.Ship
{
  public class PartLevelData
  {
    public int Upgradetime { get; set; }

    public Price Price { get; set; }

    public Price Instant { get; set; }
  }
}
