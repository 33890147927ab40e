/*
 * Tracks one battle participant: its ship, team, slot index, alive flag and running statistics.
 * Outgoing damage comes from the ship's cannon stats and is added to the statistics. Incoming
 * damage goes to the hull or the sail. The virtual shoot, consume and hit checks return fixed
 * defaults that subclasses override.
 */
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.IO;

namespace Warship.Runtime.Entity
{
    public class PlayerEntity
    {
        /// <summary>
        /// Built from the same ship in the constructor and reachable only by subclasses.
        /// </summary>
        protected readonly GunsEntity _guns;

        public PlayerEntity(ShipEntity ship)
        {
            Ship = ship;
            IsAlive = true;

            Statistics = new BattleStatistics();

            _guns = new GunsEntity(ship);
        }

        public ShipEntity Ship { get; private set; }

        public BattleStatistics Statistics { get; set; }

        public int Index { get; set; }

        public Team Team { get; set; }

        public bool IsAlive { get; set; }

        public int GetDamage(CannonballType ammo, double cannonballRatio)
        {
            // Support ammo uses the support cannons' damage and any other type uses the main
            // cannons' damage. The scaled value is floored, so 35.5 × 0.8 = 28.4 becomes 28.
            var originalDamage = (ammo == CannonballType.Support) ? Ship.Support.Damage : Ship.Main.Damage;
            var damage = (int) System.Math.Floor(originalDamage*cannonballRatio);

            // A zero or negative result returns 0 and leaves the statistics untouched.
            if (damage <= 0) return 0;

            Statistics.Damage += damage;
            return damage;
        }

        public bool TakeDamage(PartType part, Harm harm)
        {
            // Only hull damage can change IsAlive; hits on any other part wear the sail and return
            // the current flag.
            if (part == PartType.Hull)
            {
                IsAlive = Ship.Hull.TakeDamage(harm);
                return IsAlive;
            }

            Ship.Sail.TakeDamage(harm);
            return IsAlive;
        }

        public virtual bool Shoot(Broadside broadside, CannonballType ammo, int now, int ttl)
        {
            return false;
        }

        public virtual bool ApplyConsume(WorldEntity world, ConsumeType type)
        {
            return false;
        }

        public virtual bool CanHit(CannonballType cannonball, PartType part, int now)
        {
            return true;
        }
    }
}
