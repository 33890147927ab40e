/*
 * Connects battle logic and the rest of the client in both directions. Outgoing player actions
 * (move, shoot, consume, hit) are wrapped in operation or event objects and handed, with an
 * operation code, to the callback given at construction. Incoming notifications such as spawn,
 * start, health or leave are raised again as C# events that the client subscribes to. Every event
 * starts with an empty handler, so raising one with no subscribers does not fail.
 */
using System;
using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Operations;

namespace Common.Client.Battle
{
    public class EventDispatcher : IClientEventDispatcher
    {
        public event Action<byte, PlayerEntity, int, Position> OnSpawnPlayer = (byte id, PlayerEntity player, int idx, Position pos) => { };
        public event Action<int> OnGatheing = (a) => { };
        public event Action<int[], int> OnLoading = (a, b) => { };
        public event Action<int, byte[]> OnStart = (a, b) => { };
        public event Action<int, bool> OnFinish = (int id, bool win) => { };
        public event Action<byte, byte, PartType, int> OnHealth = (byte id, byte target, PartType part, int health) => { };
        public event Action<byte, int, int> OnStats = (byte id, int damage, int kills) => { };
        public event Action<byte, byte> OnDestroy = (byte myId, byte otherId) => { };
        public event Action<byte> OnLeave = (byte myId) => { };
        public event Action<byte, int, ConsumeType> OnConsumed = (byte playerId, int startTime, ConsumeType consume) => { };

        /// <summary>
        /// Receives every outgoing message as an operation code plus a payload; all sends in this
        /// class pass through it.
        /// </summary>
        private readonly Action<byte, IBattleEvent> _onSendEvent; 

        public EventDispatcher(Action<byte, IBattleEvent> onSendEvent)
        {
            _onSendEvent = onSendEvent;
        }

        public void SendOperation(byte opCode, IBattleEvent ev)
        {
            _onSendEvent.Invoke(opCode, ev);
        }

        public void SendEvent(int reciever, IBattleEvent ev)
        {
            // Sent under GameplayEvent, the same code that BattleController.Execute accepts for
            // incoming events.
            _onSendEvent.Invoke(BattleOperations.GameplayEvent, ev);
        }

        public void SendEvent(IBattleEvent ev)
        {
            _onSendEvent.Invoke(BattleOperations.GameplayEvent, ev);
        }

        public void Gathering(int playerId, int leftTime)
        {
            OnGatheing.Invoke(leftTime);
        }

        public void Loading(int[] ships, int leftTime)
        {
            OnLoading.Invoke(ships, leftTime);
        }

        public void Spawn(byte playerId, PlayerEntity player, int spawnIdx, Position pos)
        {
            OnSpawnPlayer.Invoke(playerId, player, spawnIdx, pos);
        }

        public void Finish(int playerId, bool win)
        {
            OnFinish.Invoke(playerId, win);
        }

        public void Start(int leftTime, byte[] bots)
        {
            OnStart.Invoke(leftTime, bots);
        }

        /// <summary>
        /// Moves go out as the PawnMovedEvent operation, not as a GameplayEvent.
        /// </summary>
        public void Move(byte playerId, Position pos)
        {
            SendOperation(
                BattleOperations.PawnMovedEvent,
                new MoveOperation
                {
                    PlayerId = playerId,
                    Position = pos
                }
            );
        }

        /// <summary>
        /// Shoot, Consume and Hit each build an event carrying the acting player's id, and all
        /// three go out under GameplayEvent.
        /// </summary>
        public void Shoot(byte playerId, Broadside broadside, CannonballType ammo)
        {
            SendEvent(new ShootEvent
            {
                PlayerId = playerId,
                Broadside = broadside,
                AmmoType = ammo
            });
        }

        public void Consume(byte playerId, ConsumeType consume)
        {
            SendEvent(new ConsumeEvent
            {
                PlayerId = playerId,
                ConsumeType = consume
            });
        }

        /// <summary>
        /// Raised for the consume confirmation that HandlerController decodes, with that event's
        /// start time; unlike Consume, it sends nothing.
        /// </summary>
        public void OnConsume(byte playerId, int startTime, ConsumeType consume)
        {
            OnConsumed.Invoke(playerId, startTime, consume);
        }

        /// <summary>
        /// The shot distance goes out as a short, together with the part hit and the ammo type.
        /// </summary>
        public void Hit(byte playerId, byte targetPlayerId, PartType part, short distance, CannonballType ammo)
        {
            SendEvent(playerId, new HitEvent
            {
                PlayerId = playerId,
                TargetPlayerId = targetPlayerId,
                Part = part,
                ShotDistance = distance,
                AmmoType = ammo
            });
        }

        /// <summary>
        /// Health, Destroy, Stats and Leave only raise their events. HandlerController calls them
        /// for incoming events, and they send nothing.
        /// </summary>
        public void Health(byte playerId, byte targetId, PartType part, int health)
        {
            OnHealth(playerId, targetId, part, health);
        }

        public void Destroy(byte playerId, byte targetPlayerId)
        {
            OnDestroy.Invoke(playerId, targetPlayerId);
        }

        public void Stats(byte playerId, int damage, int kills)
        {
            OnStats.Invoke(playerId, damage, kills);
        }

        public void Leave(byte playerId)
        {
            OnLeave.Invoke(playerId);
        }
    }
}
