/*
 * Adds maximum speed and durability to the fields shared by part levels.
 */
namespace Warship.Models.Data.Ship
{
  public class SailLevelData : PartLevelData
  {
    public double MaxSpeed { get; set; }

    public int Durability { get; set; }
  }
}
