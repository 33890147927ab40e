/*
 * Sail durability net of damage sets how fast the ship can move.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class SailEntity : DamagedEntity
    {
        public SailEntity()
        {
        }

        public int Durability { get; set; }

        public double MaxSpeed { get; set; }

        public override int GetHealth(int now)
        {
            // CalcDamage advances the pending heal, so even reading health or speed changes this
            // part's state.
            var damage = CalcDamage(now);
            return System.Math.Max(0, Durability - damage);
        }

        public double GetSpeed(int now)
        {
            // Speed never falls below 10% of MaxSpeed. With MaxSpeed 20, Durability 100 and health
            // 50, the result is 2 + 18 × 0.5 = 11.
            return MaxSpeed*0.1 + 0.9 * MaxSpeed * (GetHealth(now) / (double)Durability);
        }

        public SailEntity Copy()
        {
            return (SailEntity) MemberwiseClone();
        }
    }
}
