using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Operations;
using Warship.Runtime.Utils;

namespace Common.Client.Battle
{
    /// <summary>
    /// Battle inputs of this client. Shots, hits and consumables are checked against the world's
    /// rules (broadside reload, shots in flight, consumable cooldowns) and only accepted ones are
    /// sent.
    /// </summary>
    public class ActionController
    {
        private readonly IClientEventDispatcher _dispatcher;

        public ActionController(WorldEntity world, IClientEventDispatcher dispatcher)
        {
            World = world;
            _dispatcher = dispatcher;
        }

        public WorldEntity World { get; private set; }

        public void Ready(byte playerId)
        {
            _dispatcher.SendOperation(BattleOperations.ReadyEvent, new ReadyOperation { PlayerId = playerId });
        }

        public void Entered(byte playerId, string battleToken)
        {
            _dispatcher.SendOperation(BattleOperations.EnteredEvent, new EnteredOperation
            {
                PlayerId = playerId,
                BattleToken = battleToken
            });
        }

        /// <summary>
        /// False when the player is not in the world or refuses the shot (broadside reloading,
        /// support guns cooling down, no bombs left). An accepted shot can hit until its flight
        /// time is over.
        /// </summary>
        public bool Shoot(byte playerId, Broadside broadside, CannonballType ammo)
        {
            var player = World.GetPlayer(playerId);
            if (player == null)
                return false;

            var now = World.Now;
            var ttl = now + World.Cannonballs.GetTtl(ammo, player.Ship);
            if (!player.Shoot(broadside, ammo, now, ttl))
                return false;

            _dispatcher.Shoot(playerId, broadside, ammo);
            return true;
        }

        /// <summary>
        /// Sent only while a shot of that ammo from the shooter is still in flight; each shot
        /// counts for one hit.
        /// </summary>
        public void Hit(byte playerId, byte targetPlayerId, PartType part, short distance, CannonballType ammo)
        {
            var player = World.GetPlayer(playerId);
            if (player == null || !player.CanHit(ammo, part, World.Now))
                return;

            _dispatcher.Hit(playerId, targetPlayerId, part, distance, ammo);
        }

        /// <summary>
        /// Sent only when the player has the consumable and its cooldown is over.
        /// </summary>
        public void Consume(byte playerId, ConsumeType consume)
        {
            var player = World.GetPlayer(playerId);
            if (player == null || !player.ApplyConsume(World, consume))
                return;

            _dispatcher.Consume(playerId, consume);
        }
    }
}
