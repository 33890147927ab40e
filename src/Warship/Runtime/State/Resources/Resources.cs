/*
 * Plain holders of integer counts, grouped as ammo, consumables and buffs, with no logic.
 */
namespace Warship.Runtime.State.Resources
{
    public class Ammo
    {
        public int Bomb { get; set; }
    }

    public class Consumables
    {
        public int Plank { get; set; }
        public int Sailcloth { get; set; }
        public int SpeedBuff { get; set; }
    }

    public class Buffs
    {
        public int BlackMark { get; set; }
    }
}
