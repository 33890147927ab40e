/*
 * Holds two AndReward values, one for casual and one for premium awards.
 */
using Warship.Models.Data.Effects;

namespace Warship.Models.Data.Awards
{
  using Common.Models.Data;
  using Common.Models.Reward;
  using Common.Models.Results;

  public class BattleModeAwardsData
  {
    public AndReward Casual { get; set; }
	  
    public AndReward Premium { get; set; }
  }
}
