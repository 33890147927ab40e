/*
 * Hull health is the configured Health minus damage net of heals, floored at zero. Copy clones the
 * damage and heal state along with Health.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class HullEntity : DamagedEntity
    {
        public HullEntity()
        {
        }

        public int Health { get; set; }

        public override int GetHealth(int now)
        {
            return System.Math.Max(0, Health - CalcDamage(now));
        }

        public HullEntity Copy()
        {
            return (HullEntity) MemberwiseClone();
        }
    }
}
