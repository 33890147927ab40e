/*
 * Maps keys to purchasable items.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Market
{
  public class PurchaseShop : Dictionary<string, PurchaseItem>
  {
  }
}
