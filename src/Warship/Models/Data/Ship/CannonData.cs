/*
 * Describes one cannon type: its price and lists of range, damage and reload entries, each with a
 * chance and price.
 */
namespace Warship.Models.Data.Ship
{
  using System.Collections.Generic;
  using Common.Models.Price;

  public class CannonData
  {
    public Price Price               { get; set; }
    public List<RangeCharData>  Range  { get; set; }
    public List<WeaponCharData> Damage { get; set; }
    public List<WeaponCharData> Reload { get; set; }
  }
}
