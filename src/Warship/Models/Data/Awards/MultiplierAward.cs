/*
 * Holds experience and silver multipliers that BattleRewardEffect can scale.
 */
namespace Warship.Models.Data.Awards
{
    public class MultiplierAward
    {
        public double Experience { get; set; }
        public double Silver { get; set; }
    }
}
