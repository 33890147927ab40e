/*
 * One range entry with its chance, price, and effective and maximum range.
 */
using Common.Models.Price;

namespace Warship.Models.Data.Ship
{
  public class RangeCharData
  {
    public double Chance { get; set; }
    public Price Price { get; set; }
    public int Effective { get; set; }
    public int Maximum { get; set; }
  }
}
