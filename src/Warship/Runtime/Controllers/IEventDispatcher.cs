using System;
using Warship.Runtime.Controllers;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Events;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Controllers {
    public interface IEventDispatcher {
        /// <summary>
        /// OnDestroy's two bytes follow Destroy's order: playerId, then targetPlayerId.
        /// </summary>
        event Action<byte, byte> OnDestroy;
        /// <summary>
        /// Used to broadcast to other client that the player left
        /// </summary>
        event Action<byte> OnLeave;
        /// <summary>
        /// opCode is a raw byte, the same type as the BattleOperations constants.
        /// </summary>
        void SendOperation(byte opCode, IBattleEvent ev);
        /// <summary>
        /// reciever picks one target by int id; the overload below names no target.
        /// </summary>
        void SendEvent(int reciever, IBattleEvent ev);
        void SendEvent(IBattleEvent ev);
        /// <summary>
        /// Notifies the player that the game has started
        /// </summary>
        void Start(int leftTime, byte[] bots);
        /// <summary>
        /// Another player entered the LobbyRoom. Shows on EntityMasterScreen
        /// </summary>
        void Gathering(int playerId, int leftTime);
        /// <summary>
        /// Player entered the GameRoom
        /// </summary>
        void Loading(int[] ships, int leftTime);
        /// <summary>
        /// Spawn a player
        /// Resets and spawns a sailing ship
        /// </summary>
        void Spawn(byte playerId, PlayerEntity player, int spawnIdx, Position pos);
        /// <summary>
        /// End the level and notify of the result win or lose
        /// </summary>
        void Finish(int playerId, bool win);
        /// <summary>
        /// Player ids are bytes here, 0 to 255, while Finish and Gathering take int ids.
        /// </summary>
        void Move(byte playerId, Position pos);
        void Shoot(byte playerId, Broadside broadside, CannonballType ammo);
        /// <summary>
        /// distance is a short, so it must stay between -32768 and 32767.
        /// </summary>
        void Hit(byte playerId, byte targetPlayerId, PartType part, short distance, CannonballType ammo);
        void Consume(byte playerId, ConsumeType consume);
        void OnConsume(byte playerId, int startTime, ConsumeType consume);
        void Health(byte playerId, byte target, PartType part, int health);
        void Destroy(byte playerId, byte targetPlayerId);
        void Leave(byte playerId);
        void Stats(byte playerId, int damage, int kills);
    }
}
