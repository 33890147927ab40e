/*
 * Runs the client side of one battle. Raw gameplay bytes come in through Execute or ExecuteEvent,
 * and HandlerController decodes them. It then calls either its own handlers or the Spawn, Start
 * and Finish handlers registered here, and each handler passes the outcome on to the dispatcher.
 * Start must be called with the local player's id and data before spawns arrive, because spawning
 * reads them. Other players are held back at spawn and only added to the world when the start
 * event names the bots. Finishing records the local result once and, when the local ship is in the
 * map, applies awards from it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Warship.Runtime;
using Warship.Runtime.Entity;
using Common.Models.Data;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Warship.Runtime.Controllers;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.IO;
using Warship.Models.Data.Awards;
using Common.Client.Data;

namespace Common.Client.Battle
{
    public class BattleController
    {
        public string BattleToken { get; private set; }
        /// <summary>
        /// The battle mode played; the match sets it, and the stored result records it.
        /// </summary>
        public int Mode { get; set; }
        public IClientEventDispatcher Dispatcher { get; private set; }
        public ActionController Actions { get; private set; }
        private readonly HandlerController _handlers;
        private readonly WorldEntity _world;
        /// <summary>
        /// Holds remote players seen in spawn events, keyed by player id, until OnStart adds them
        /// to the world; _spawnedPoints keeps their spawn positions under the same keys.
        /// </summary>
        private readonly Dictionary<int, PlayerEntity> _spawnedPlayers;
        private readonly Dictionary<int, Position> _spawnedPoints;

        /// <summary>
        /// True between Start and the first Finish, which makes OnFinish and Finish do their work
        /// at most once per Start.
        /// </summary>
        private bool _gaming;
        private IPlayerData _playerData;
        private Warship.Models.State.Player _player;
        /// <summary>
        /// Stays -1 until Start sets the local id, so before then no spawn is treated as the local
        /// player's.
        /// </summary>
        private int _myPlayerId = -1;

        public BattleController(string battleToken, WorldEntity world, IClientEventDispatcher dispatcher)
        {
            BattleToken = battleToken;
            _world = world;
            Dispatcher = dispatcher;
            Actions = new ActionController(_world, dispatcher);

            // The three battle-flow events are added on top of the ones HandlerController
            // registers itself; registering a code twice makes Dictionary.Add throw.
            _handlers = new HandlerController(_world, Dispatcher);
            _handlers.Register<SpawnEvent>(Warship.Runtime.GameplayEvents.Spawn, OnSpawn);
            _handlers.Register<StartEvent>(Warship.Runtime.GameplayEvents.Start, OnStart);
            _handlers.Register<FinishEvent>(Warship.Runtime.GameplayEvents.FinishEvent, OnFinish);

            _spawnedPlayers = new Dictionary<int, PlayerEntity>();
            _spawnedPoints = new Dictionary<int, Position>();
        }

        private void OnSpawn(BattleEvent data)
        {
            var spawn = data as SpawnEvent;
            // Firing sectors are read from the handbook by ship id on every spawn, so Start must
            // have set _playerData first.
            spawn.Data.FiringSectors = _playerData.Handbook.Read<FiringSectors>($"ships/{spawn.Data.Id}/firingSectors");

            PlayerEntity player;
            // The local player becomes an ActorEntity carrying the ammo, consumables and buffs
            // from the player state and joins the world at once; Finish later reads those fields
            // back from it.
            if (_myPlayerId == spawn.PlayerId)
            {
                player = new ActorEntity(spawn.Data, _player.Ammo, _player.Consumables, _player.Buffs);
                _world.AddPlayer(_myPlayerId, player, spawn.Position);
            }
            else
            {
                player = new PlayerEntity(spawn.Data);

                // Other players wait outside the world until OnStart; a second spawn for an id
                // already waiting makes Dictionary.Add throw.
                _spawnedPlayers.Add(spawn.PlayerId, player);
                _spawnedPoints.Add(spawn.PlayerId, spawn.Position);
            }

            player.Team = spawn.Team;
            player.Index = spawn.Index;

            // The dispatcher hears of every spawn, local or not, only after team and index are
            // set.
            Dispatcher.Spawn(spawn.PlayerId, player, spawn.Index, spawn.Position);
        }

        /// <summary>
        /// Rebuilds each waiting player as a bot or a plain player and copies the team and spawn
        /// index over, because the new entity does not keep the old one's.
        /// </summary>
        private void OnStart(BattleEvent data)
        {
            var spec = data as StartEvent;
            foreach (var pair in _spawnedPlayers)
            {
                var playerId = pair.Key;
                var player = pair.Value;

                // The byte cast keeps the low eight bits of the id, and that byte is what gets
                // compared with the bot list.
                var temp = makePlayer(spec.Bots, (byte)playerId, player);
                temp.Team = pair.Value.Team;
                temp.Index = pair.Value.Index;
                _world.AddPlayer(playerId, temp, _spawnedPoints[playerId]);
            }

            // Players are added to the world before listeners hear of the start, so OnStart
            // subscribers can already find them.
            Dispatcher.Start(spec.LeftTime, spec.Bots);
        }

        private void OnFinish(BattleEvent data)
        {
            // Ignored outside a running battle and for finish events that name another player.
            if (!_gaming)
                return;

            if (data.PlayerId != _myPlayerId)
                return;

            var spec = data as FinishEvent;

            // Finish runs before the dispatcher call, so listeners see the result already stored
            // and _gaming already false.
            Finish(spec.Win);
            Dispatcher.Finish(spec.PlayerId, spec.Win);
        }

        /// <summary>
        /// Must run before spawn events are handled. playerData must be a PlayerData, because its
        /// Player state is read through an as cast that gives null for any other type.
        /// </summary>
        public void Start(int id, IPlayerData playerData)
        {
            _gaming = true;

            _myPlayerId = id;
            _playerData = playerData;
            _player = (_playerData as PlayerData).Player;
        }

        /// <summary>
        /// Only GameplayEvent carries battle events; any other code gives null.
        /// </summary>
        public BattleEvent Execute(byte eventCode, object content)
        {
            switch (eventCode)
            {
                case BattleOperations.GameplayEvent:
                    return ExecuteEvent(content as byte[]);
            }

            return null;
        }

        /// <summary>
        /// Decodes and handles one event; an event code with no handler throws from
        /// HandlerController.
        /// </summary>
        public BattleEvent ExecuteEvent(byte[] data)
        {
            return _handlers.ExecuteEvent(data);
        }

        /// <summary>
        /// Only the first call after Start does anything, because _gaming is cleared at once. win
        /// defaults to false, so a call with no argument records a loss.
        /// </summary>
        public void Finish(bool win = false)
        {
            if (!_gaming)
                return;

            _gaming = false;

            // If the local ship never reached the map, a result with empty statistics and the
            // current ship is stored, and awards are skipped.
            if (_world.Map.GetPlayer(_myPlayerId) == null)
            {
                var dummyResult = new BattleStoreResult
                {
                    Ship = (_playerData as PlayerData).Player.CurrentShip,
                    Mode = this.Mode,
                    Stats = new BattleStatistics(),
                    FinishTime = _playerData.Now
                };

                storeResult(dummyResult);
                return;
            }

            var player = _world.GetPlayer(_myPlayerId) as ActorEntity;
            // Win is written into the actor's own statistics object, which is the same object
            // stored below.
            player.Statistics.Win = win;

            var result = new BattleResult
            {
                Statistics = player.Statistics,
                Ammo = player.Ammo,
                Buffs = player.Buffs,
                Consumables = player.Consumables,
                Ship = player.Ship.Id,
                Mode = this.Mode
            };

            var stored = new BattleStoreResult
            {
                Mode = result.Mode,
                Ship = result.Ship,
                Stats = result.Statistics,
                FinishTime = _playerData.Now
            };

            // Awards are applied from the full result before the summary entry with the same
            // statistics is appended.
            BattleAwards.ApplyResult(_playerData, result);
            storeResult(stored);
        }

        private void storeResult(BattleStoreResult stored)
        {
            // The callback gets the list kept under battleResults, or null when none exists yet,
            // and returns the list to keep with the new entry appended.
            _playerData.Transaction<List<BattleStoreResult>>("battleResults", results =>
            {
                if (results == null)
                    return new List<BattleStoreResult> { stored };

                results.Add(stored);
                return results;
            });
        }

        /// <summary>
        /// Picks BotEntity when the start event lists the id among the bots, and PlayerEntity
        /// otherwise or when no list is sent. With bots {3, 5}, id 5 gives a bot and id 4 a plain
        /// player. Only the ship and the statistics carry over from the spawned entity.
        /// </summary>
        private PlayerEntity makePlayer(byte[] bots, byte id, PlayerEntity player)
        {
            PlayerEntity p;
            if (bots == null)
                p = new PlayerEntity(player.Ship);
            else
                p = bots.Contains(id) ? new BotEntity(player.Ship) : new PlayerEntity(player.Ship);

            p.Statistics = player.Statistics;

            return p;
        }
    }
}
