/*
 * Extends BattleModeData with the BattleAwardsData used for awards in that mode.
 */
namespace Warship.Models.Data.Awards
{
  using Warship.Runtime.Data.Map;

  public class WarshipBattleModeData : BattleModeData
  {
    public BattleAwardsData Awards { get; set; }
  }
}
