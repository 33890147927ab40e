/*
 * One damage or reload entry with its chance, value and price.
 */
using Common.Models.Price;

namespace Warship.Models.Data.Ship
{
  public class WeaponCharData
  {
    public double Chance    { get; set; }
    public double Value     { get; set; }
    public Price Price      { get; set; }
  }
}
