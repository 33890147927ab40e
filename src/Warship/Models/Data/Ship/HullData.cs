/*
 * Hull data indexed by level through LevelsData.
 */
namespace Warship.Models.Data.Ship
{
  public class HullData : LevelsData<HullLevelData>
  {
  }
}
