/*
 * Main cannon ranges, damage and reload. Copy returns a memberwise clone, so a ship copy can
 * change these values without affecting the sample.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class MainEntity : ICannonEntity
    {
        public MainEntity()
        {
        }

        public int MaxRange { get; set; }

        public int EffectiveRange { get; set; }

        public double Damage { get; set; }

        public double Reload { get; set; }

        public MainEntity Copy()
        {
            return (MainEntity) MemberwiseClone();
        }
    }
}
