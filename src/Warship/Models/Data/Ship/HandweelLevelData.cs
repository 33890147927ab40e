/*
 * Adds turn time to the fields shared by part levels.
 */
namespace Warship.Models.Data.Ship
{
  public class HandweelLevelData : PartLevelData
  {
    public int TurnTime { get; set; }
  }
}
