using Warship.Models.Data.Effects;

namespace Warship.Models.Data.Awards
{
  using Warship.Common.Models.Data;
  using Warship.Common.Models.Reward;
  using Warship.Common.Models.Results;

  /// <summary>
  /// Rewards for one battle mode, one set for casual and one for premium.
  /// </summary>
  public class BattleModeAwardsData
  {
    public AndReward Casual { get; set; }
	  
    public AndReward Premium { get; set; }
  }
}
