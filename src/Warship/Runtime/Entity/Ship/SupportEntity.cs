/*
 * Support cannon stats with the same shape as the main cannons. PlayerEntity.GetDamage reads these
 * for Support ammo.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class SupportEntity : ICannonEntity
    {
        public SupportEntity()
        {
        }

        public int MaxRange { get; set; }

        public int EffectiveRange { get; set; }

        public double Damage { get; set; }

        public double Reload { get; set; }

        public SupportEntity Copy()
        {
            return (SupportEntity) MemberwiseClone();
        }
    }
}
