/*
 * Holds battle-wide state: the map, the consumable and cannonball definitions passed in, and the
 * players keyed by id. Adding or removing a player updates both the player table and the map. A
 * shared millisecond clock supplies the times used for health and speed.
 */
using System;
using System.Collections.Generic;
using Warship.Runtime.Data;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Entity
{
    public class WorldEntity
    {
        private readonly Dictionary<int, PlayerEntity> _players;

        public WorldEntity(List<ConsumableResource> consumables, CannonballTypes cannonballs)
        {
            Consumables = consumables;
            Cannonballs = cannonballs;

            Map = new MapEntity();
            _players = new Dictionary<int, PlayerEntity>();
        }

        public MapEntity Map { get; private set; }

        public CannonballTypes Cannonballs { get; private set; }

        public List<ConsumableResource> Consumables { get; private set; }

        public int Now
        {
            // Clearing the sign bit keeps the clock non-negative. It drops back to 0 when the
            // system tick count wraps past int.MaxValue.
            get { return Environment.TickCount & int.MaxValue; }
        }

        public void AddPlayer(int playerId, PlayerEntity player, Position pos)
        {
            // Dictionary.Add throws on a duplicate id, and this happens before the map is touched.
            _players.Add(playerId, player);
            Map.AddPlayer(playerId, pos);
        }

        public void RemovePlayer(int playerId)
        {
            // Remove ignores an id that is not present.
            _players.Remove(playerId);
            Map.RemovePlayer(playerId);
        }

        public PlayerEntity GetPlayer(int playerId)
        {
            return _players.ContainsKey(playerId) ? _players[playerId] : null;
        }

        public ushort GetMaxSpeed(int playerId)
        {
            // Throws KeyNotFoundException for an unknown id, whereas GetPlayer returns null.
            return _players[playerId].Ship.GetMaxSpeed(Now);
        }
    }
}
