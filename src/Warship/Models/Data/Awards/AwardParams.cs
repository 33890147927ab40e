/*
 * Holds award multipliers for casual, commercial and premium play, plus a list of morale step
 * awards.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Awards
{
  using Common.Models.Data;
  using Common.Models.Reward;
  using Common.Models.Results;

  public class AwardParams
  {
    public MultiplierAward Casual { get; set; }
    public MultiplierAward Commercial { get; set; }
    public MultiplierAward Premium { get; set; }
    public List<StepAward> Morale { get; set; }
  }
}
