using System;
using System.Collections.Generic;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using System.Collections.ObjectModel;
#if DEV
using UnityEngine;
#endif

namespace DrataVia {
    public interface IPlayersHolder {
        event EventHandler<EventArgsGeneric<Player>> TeammatesAdded;
        event EventHandler<EventArgsGeneric<Player>> EnemiesAdded;
        event EventHandler<EventArgsGeneric<Ship>> ShipAdded;
        event EventHandler ShipsStarted;

        ReadOnlyCollection<Player> AllPlayers { get; }
        ReadOnlyCollection<Player> Teammates { get; }
        ReadOnlyCollection<Player> Enemies { get; }
        ReadOnlyCollection<Ship> AllShips { get; }
        Player SelfPlayer { get; }
        Ship SelfShip { get; }

        bool IsSelf(Ship ship);
        bool AreEnemies(int playerId, int targetPlayerId);
        void FillEnemies(List<BotEnemyStats> allEnemies, Bot bot);
        void SpawnPlayer(byte playerId, PlayerEntity playerEntity, int spawnIndex, Position spawnPos);
        void Start();
        Ship GetShipByID(int targetPlayerId);
        Player GetPlayerByID(int id);
        List<Ship> GetPlayersHostileShips(Player player);
        void CreateBotPlayers(byte[] botIds);
        void Load();
        void DespawnAllShips();
    }
    

}
