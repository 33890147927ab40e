using System;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Events;

namespace Warship.Runtime.Controllers {
    /// <summary>
    /// Adds receive-side events whose argument lists mostly match an IEventDispatcher method:
    /// OnStart(leftTime, bots) matches Start, OnConsumed matches OnConsume, and OnFinish matches
    /// Finish. OnSpawnPlayer matches IPlayersHolder.SpawnPlayer, so that method can be subscribed
    /// directly. OnGatheing carries one int, where Gathering takes two.
    /// </summary>
    public interface IClientEventDispatcher : IEventDispatcher {
        /// <summary>
        /// Called when a new Player joins the game
        /// </summary>
        event Action<byte, PlayerEntity, int, Position> OnSpawnPlayer;
        /// <summary>
        /// Called when a player has just joined the game and can gather other players in the LobbyRoom
        /// </summary>
        event Action<int> OnGatheing;
        /// <summary>
        /// State before the game begins (N players were gathered).
        /// Players can perform last load-outs and have to wait until the timer runs out                         
        /// </summary>
        event Action<int[], int> OnLoading;
        /// <summary>
        /// The main fight starts
        /// </summary>
        event Action<int, byte[]> OnStart;
        /// <summary>
        /// Damage to player message
        /// </summary>
        event Action<byte, byte, PartType, int> OnHealth;
        /// <summary>
        /// OnStats message
        /// </summary>
        event Action<byte, int, int> OnStats;
        /// <summary>
        /// Used when a consumable is consumed
        /// </summary>
        event Action<byte, int, ConsumeType> OnConsumed;
        /// <summary>
        /// Called when the game is over
        /// </summary>
        event Action<int, bool> OnFinish;
    }
}
