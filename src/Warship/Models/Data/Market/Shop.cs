/*
 * Maps keys to ShopItem entries.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Market
{
  public class Shop : Dictionary<string, ShopItem>
  {
  }
}
