/*
 * Groups the award settings of a battle mode: main per-mode rewards, premium effects, a special
 * reward and morale step awards.
 */
namespace Warship.Models.Data.Awards
{
  using System.Collections.Generic;
  
  using Common.Models.Data;
  using Common.Models.Results;
  using Common.Models.Reward;
  using Warship.Models.Data.Effects;
  
  public class BattleAwardsData
  {
    public BattleModeAwardsData Main { get; set; }

    public Effect PremiumEffects { get; set; }
        
    public Reward Special { get; set; }

    public List<StepAward> Morale { get; set; }
  }
}
