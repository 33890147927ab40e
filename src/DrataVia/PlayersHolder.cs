/*
 * Keeps the registry of players and their ships for one match, fed by static spawn events. Players
 * arrive through OnPlayerSpawned and ships through OnShipSpawned, and each ship must find its
 * owner already registered under the same player id. Spawn positions from SpawnPlayer may come
 * before or after the player object; early ones are parked and applied when the player appears.
 * The local player and ship are held apart, teammate and enemy lists are split by team and sorted
 * by Category, and Start starts each ship. ClearAll resets every collection when a match spawn
 * event fires or all ships are despawned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace DrataVia
{
    public class PlayersHolder : IPlayersHolder
    {
        /// <summary>
        /// Spawn data for ids whose Player object has not spawned yet; OnPlayerSpawned reads it
        /// when that player arrives.
        /// </summary>
        private Dictionary<Int32, PlayerSpawnData> _playersSpawnData = new Dictionary<Int32, PlayerSpawnData>();
        /// <summary>
        /// Ships are keyed by the id of their owning player, so this map and _ships share keys.
        /// </summary>
        private Dictionary<Int32, Player> _players = new Dictionary<Int32, Player>();
        private Dictionary<Int32, Ship> _ships = new Dictionary<Int32, Ship>();

        /// <summary>
        /// The same objects as the maps, kept in arrival order; Start, FillEnemies and Load iterate
        /// in this order.
        /// </summary>
        private List<Player> _allPlayers = new List<Player>();
        private List<Ship> _allShips = new List<Ship>();

        private List<Player> _otherPlayers = new List<Player>();
        private List<Ship> _otherShips = new List<Ship>();

        /// <summary>
        /// The local player and its ship stay null until they spawn, and again after ClearAll.
        /// </summary>
        private Player _player;
        private Ship _ship;

    	/// <summary>
    	/// Rebuilt by Load, or appended for bots in OnPlayerSpawned; both lists are kept sorted by
    	/// Category.
    	/// </summary>
    	private List<Player> _teammates   = new List<Player>();
    	private List<Player> _enemies  = new List<Player>();

        public event EventHandler<EventArgsGeneric<Player>> TeammatesAdded;
        public event EventHandler<EventArgsGeneric<Player>> EnemiesAdded;

        public event EventHandler<EventArgsGeneric<Ship>> ShipAdded;
        public event EventHandler ShipsStarted;

    	/// <summary>
    	/// Each getter wraps the live list, so callers see later additions but cannot modify the
    	/// list themselves.
    	/// </summary>
    	public ReadOnlyCollection<Player> AllPlayers
        {
            get { return _allPlayers.AsReadOnly(); }
        }

    	public ReadOnlyCollection<Player> Teammates
        {
            get { return _teammates.AsReadOnly(); }
        }

        public ReadOnlyCollection<Player> Enemies
        {
            get { return _enemies.AsReadOnly(); }
        }

        public ReadOnlyCollection<Ship> AllShips
        {
            get { return _allShips.AsReadOnly(); }
        }
        public Player SelfPlayer
        {
            get { return _player; }
        }

        public Ship SelfShip
        {
            get { return _ship; }
        }

        public bool IsSelf(Ship ship)
        {
            return _ship == ship;
        }

        /// <summary>
        /// An unknown id on either side counts as not enemies, so a player whose Player has not
        /// spawned yet gives false rather than an exception.
        /// </summary>
        public bool AreEnemies(Int32 playerId, Int32 targetPlayerId)
        {
            if (_players.ContainsKey(playerId) && _players.ContainsKey(targetPlayerId))
            {
                return _players[playerId].Team != _players[targetPlayerId].Team;
            }
            return false;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it; the bot's own ship is skipped because
        /// a player's team always equals itself.
        /// </summary>
        public void FillEnemies(List<BotEnemyStats> allEnemies, Bot bot)
        {
            foreach (Ship ship in _allShips)
            {
                if (AreEnemies(bot.Ship.PlayerId, ship.PlayerId))
                {
                    allEnemies.Add(new BotEnemyStats() { Ship = ship });
                }
            }
        }

        /// <summary>
        /// Handles spawn info in either order: an existing player gets it at once, otherwise it is
        /// stored for OnPlayerSpawned. A second early call for the same id throws from
        /// Dictionary.Add.
        /// </summary>
        public void SpawnPlayer(byte playerId, Warship.Runtime.Entity.PlayerEntity playerEntity, Int32 spawnIndex, Warship.Runtime.Entity.Plain.Position spawnPos)
        {
            if (_players.ContainsKey(playerId))
            {
                Player player = _players[playerId];
                player.SetPlayerEntity(playerEntity);
                player.SetSpawn(spawnPos.X, spawnPos.Y, spawnIndex);

                Debug.LogFormat("OnSpawnPlayer Has Player team {0} spawn {1} player {2} name {3}", playerEntity.Team, spawnIndex, playerId, player.Name);
            }
            else
            {
                _playersSpawnData.Add(playerId, new PlayerSpawnData() { PlayerEntity = playerEntity, SpawnPos = spawnPos, SpawnIndex = spawnIndex });
            }
        }

        /// <summary>
        /// The local player is dereferenced first, so it must be registered before this runs. Ships
        /// are started before ShipsStarted is raised, so handlers see them running.
        /// </summary>
        public void Start()
        {
            _player.SetStarted();
            for (int i = 0; i < _allShips.Count; i++)
            {
                _allShips[i].StartShip();
            }

            foreach (var kvp in _players)
            {
                Debug.LogWarningFormat("Players key {0} id {1} name {2}", kvp.Key, kvp.Value.Id, kvp.Value.Name);
            }
            ShipsStarted.SafeRaise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks a ship up by its owner's player id and returns null when none has spawned for that
        /// id.
        /// </summary>
        public Ship GetShipByID(int targetPlayerId)
        {
            if (_ships.ContainsKey(targetPlayerId))
            {
                return _ships[targetPlayerId];
            }
            return null;
        }

        public Player GetPlayerByID(int id)
        {
            Debug.LogError("//TODO");
            return null;
        }

        /// <summary>
        /// These are static events, so this instance receives spawns from any source for as long as
        /// it stays subscribed.
        /// </summary>
        public PlayersHolder()
        {
            MatchEvent.SpawnedEvent += OnPhotonSpawn;
            MatchEvent.DespawnedEvent += OnPhotonDespawn;

            Ship.ShipSpawned += OnShipSpawned;
            Player.SpawnedPlayer += OnPlayerSpawned;
        }

        /// <summary>
        /// A new match spawn discards everything left from the previous one.
        /// </summary>
        private void OnPhotonSpawn(object sender, EventArgs e)
        {
            ClearAll();
        }

        private void OnPhotonDespawn(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Skips the player itself and players without a ship. For example, with players 1 and 2 on
        /// team A and player 3 on team B, player 1 gets only player 3's ship.
        /// </summary>
        public List<Ship> GetPlayersHostileShips(Player player)
        {
            List<Ship> list = new List<Ship>();
            foreach (Player targetPlayer in AllPlayers)
            {
                if (targetPlayer.Id == player.Id || targetPlayer.Ship == null)
                {
                    continue;
                }
                if (AreEnemies(player.Id, targetPlayer.Id))
                {
                    list.Add(targetPlayer.Ship);
                }
            }
            return list;
        }

        /// <summary>
        /// A null player is ignored and a duplicate id throws. The local non-bot player starts the
        /// battle and sends the entered action. Pending spawn data is applied, and the master
        /// client spawns the ship. Outside gathering, bots go straight into the teammate or enemy
        /// list.
        /// </summary>
        public void OnPlayerSpawned(object sender, EventArgsGeneric<Player> e)
        {
            Player player = e.Object1;
            if (player == null)
            {
                return;
            }
            if (!_players.ContainsKey(player.Id))
            {
                _players.Add(player.Id, player);
            }
            else
            {
                throw new Exception(string.Format("Player with Id \"{0}\" and name \"{1}\" is already spawned! Trying to add player with name \"{2}\""
                    , player.Id, _players[player.Id].Name, player.Name));
            }
            Debug.LogFormat("OnPlayerSpawned id {0} name {1}", player.Id, player.Name + " " + player.PhotonView.isMine);

            _allPlayers.Add(player);
            if (player.PhotonView.isMine && player.NotBot)
            {
                _player = player;

                App.Match.Battle.Start(_player.Id, App.Backend.PlayerData);
                App.Match.Battle.Actions.Entered((byte)_player.Id, App.Match.Battle.BattleToken);
            }
            else
            {
                _otherPlayers.Add(player);
            }

            if (_playersSpawnData.ContainsKey(player.Id))
            {
                PlayerSpawnData spawnData = _playersSpawnData[player.Id];

                player.SetPlayerEntity(spawnData.PlayerEntity);
                player.SetSpawn(spawnData.SpawnPos.X, spawnData.SpawnPos.Y, spawnData.SpawnIndex);

                if (App.Net.IsMaster)
                {
                    player.SpawnShip();
                }
            }

                // Compares against _player.Team, so the local player must already be registered
                // before a bot arrives here.
                if (!App.Match.IsGathering && player.IsBot)
	            {
                    if (player.Team == _player.Team)
                    {
                        AddTeammates(player);
                    }
                    else
                    {
                        AddEnemies(player);
                    }
                    // Both lists are re-sorted after every insertion, so views reading them stay
                    // ordered by Category.
                    _teammates.Sort((a, b) => { return a.Category.CompareTo(b.Category); });
                    _enemies.Sort((a, b) => { return a.Category.CompareTo(b.Category); });
	            }
        }

        /// <summary>
        /// Listeners are notified once per player, after the list already contains that player.
        /// </summary>
        private void AddTeammates(Player pl)
        {
            _teammates.Add(pl);
            TeammatesAdded.SafeRaise(this, new EventArgsGeneric<Player>(pl));
        }

        private void AddEnemies(Player pl)
        {
            _enemies.Add(pl);
            EnemiesAdded.SafeRaise(this, new EventArgsGeneric<Player>(pl));
        }

        /// <summary>
        /// A bot id that is already registered is flagged as a bot, and the master spawns its ship.
        /// A missing one is created over the network on the master only, with a generated name and
        /// the id as instantiation data. It then arrives through OnPlayerSpawned.
        /// </summary>
        public void CreateBotPlayers(byte[] botIds)
        {
            BotNameGen gen = new BotNameGen();

            foreach (byte botIndex in botIds)
            {
                if (_players.ContainsKey(botIndex))
                {
                    _players[botIndex].SetAsBot();

                    if(App.Net.IsMaster)
                        _players[botIndex].SpawnShip();
                }
                else
                {
                    if(App.Net.IsMaster)
                        PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0, new object[] { gen.RandomName(), botIndex });
                }
            }
        }

        //для вьюхи тимарейта
        public void Load()
        {
            // New lists are built instead of cleared, so wrappers handed out earlier keep the old
            // contents. The local player also lands in teammates, since its team matches itself.
            _teammates   = new List<Player>();
            _enemies  = new List<Player>();

            foreach (Player player in _allPlayers)
            {
                if (player.Team == SelfPlayer.Team)
                {
                    AddTeammates(player);
                }
                else
                {
                    AddEnemies(player);
                }
            }
            _teammates.Sort((a, b) => { return a.Category.CompareTo(b.Category); });
            _enemies.Sort((a, b) => { return a.Category.CompareTo(b.Category); });
        }

        /// <summary>
        /// Every player and ship is cleared, despawned and hidden before ClearAll drops the
        /// references.
        /// </summary>
        public void DespawnAllShips()
        {
            Debug.Log(">>>>>>>>>>  DespawnAllShips ");
            foreach (var pair in _players)
            {
                pair.Value.Clear();
            }

            foreach (Ship ship in _allShips)
            {
                ship.DespawnShip();
                ship.Hide();
            }
            _allShips.Clear();
            _teammates.Clear();
            _enemies.Clear();
            if (_player != null) _player.Clear();
            ClearAll();
        }

        private void ClearAll()
        {
            _ship = null;
            _player = null;
            _players.Clear();
            _ships.Clear();
            _allPlayers.Clear();
            _allShips.Clear();
            _otherPlayers.Clear();
            _otherShips.Clear();
            _playersSpawnData.Clear();
            _teammates.Clear();
            _enemies.Clear();
        }

        //шипа которая появляется
        public void OnShipSpawned(object sender, EventArgsGeneric<Ship> e)
        {
            // A second ship for the same player id is ignored. The ship is stored before its owner
            // is looked up, so the exception below leaves it in _ships and _allShips.
            Ship ship = e.Object1;
            if (_ships.ContainsKey(ship.PlayerId))
            {
                return;
            }
            _ships.Add(ship.PlayerId, ship);
            _allShips.Add( ship );
            Player player;
            if (!_players.TryGetValue(ship.PlayerId, out player))
            {
                throw new Exception(string.Format("Player Not Found For Spawned Ship with PlayerId \"{0}\"", ship.PlayerId));
            }
            // The player's IsSelf decides which ship is the local one here, rather than the isMine
            // check used for players.
            if (player.IsSelf)
            {
                _ship = ship;
            }
            else
            {
                _otherShips.Add(ship);
            }
            // The player is bound to its ship before ShipAdded fires, so handlers can reach the
            // ship through the player.
            player.Init( ship );
            ShipAdded.SafeRaise(this, new EventArgsGeneric<Ship>(ship));
        }
    }
}
