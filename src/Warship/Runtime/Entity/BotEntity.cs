/*
 * Bot ship entity that uses the shared gun logic but never fires bombs.
 */
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Data;


namespace Warship.Runtime.Entity {
    public class BotEntity : PlayerEntity {
        public BotEntity(ShipEntity ship) : base(ship) { }

        public override bool CanHit(CannonballType cannonball, PartType part, int now) {
            return _guns.CheckHit(cannonball, part, now);
        }

		public override bool Shoot(Broadside broadside, CannonballType ammo, int now, int ttl) {
            // Bombs are always refused, so bots need no ammo stock; other ammo goes straight to
            // the guns.
            if (ammo == CannonballType.Bomb) {
                return false;
            }

			return _guns.AddShoot(broadside, ammo, now, ttl);
        }
    }
}
