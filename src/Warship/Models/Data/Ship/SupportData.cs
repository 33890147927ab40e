/*
 * Support battery settings: a Count value and two cannon types.
 */
namespace Warship.Models.Data.Ship
{
  public class SupportData
  {
    public int Count           { get; set; }
    public CannonData Ft14     { get; set; }
    public CannonData Ft8      { get; set; }
  }
}
