/*
 * Adds hull health to the fields shared by part levels.
 */
namespace Warship.Models.Data.Ship
{
  public class HullLevelData : PartLevelData
  {
    public int Health { get; set; }
  }
}
