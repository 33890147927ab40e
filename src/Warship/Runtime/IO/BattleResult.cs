/*
 * Extends the finish request with the remaining ammo, consumables, buffs and a win flag.
 */
using Warship.Runtime.State.Resources;

namespace Warship.Runtime.IO
{
    public class BattleResult: BattleFinishRequest
    {
        public BattleResult()
        {
        }

        public Ammo Ammo { get; set; }

        public Consumables Consumables { get; set; }

        public Buffs Buffs { get; set; }

        public bool Win { get; set; }
    }
}
