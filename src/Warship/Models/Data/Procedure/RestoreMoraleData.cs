/*
 * Holds the price paid to restore morale.
 */
namespace Warship.Models.Data.Procedure
{
  using Common.Models.Results;
  using Common.Models.Price;
  using Common.Models.Data;

  public class RestoreMoraleData
  {
    public Price Price { get; set; }
  }
}
