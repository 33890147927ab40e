/*
 * Per-player win flag and kill and damage counters, starting at false and zero.
 * PlayerEntity.GetDamage adds to Damage.
 */
namespace Warship.Runtime.IO
{
    public class BattleStatistics
    {
        public BattleStatistics()
        {
            Kills = 0;
            Damage = 0;
            Win = false;
        }

        public bool Win { get; set; }

        public int Kills { get; set; }

        public int Damage { get; set; }
    }
}
