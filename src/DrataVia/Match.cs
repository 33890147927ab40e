/*
 * Tracks one networked battle for the local player and exposes its phase flags, result, stats and
 * timings to the rest of the app. JoinRandom gets service tokens, builds the battle controller and
 * creates or joins a Photon room. When a MatchEvent object spawns, OnPhotonSpawn resets per-match
 * state, and ten frames later Init subscribes the dispatcher handlers and instantiates the player.
 * Photon events then go to the battle controller, which calls back the gathering, spawn, load,
 * start, health, consume, destroy, finish, leave and stats handlers. Despawn removes the same
 * subscriptions and tears down UI and cameras, while leaving the room finishes the battle and
 * applies the result; _battle must already be set by JoinRandom before Init, despawn or
 * ApplyReward run.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Client.Battle;
using Common.Models;
using Common.Models.Results;
using ExitGames.Client.Photon;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DrataVia {
  public class Match : IMatch {
    /// <summary>
    /// Counters created under the keys "player_hits" and "player_shoots" and set to zero in the
    /// constructor; this class only exposes them through Hits and Shoots.
    /// </summary>
    SettingVar _hits;
    SettingVar _shoots;

    /// <summary>
    /// Taken from the backend clock in the one-unit delay after OnStart, not when Started becomes
    /// true. SurvivalTime and MatchTime both measure from it.
    /// </summary>
    public DateTime matchStartTime;
    public DateTime matchEndTime;
    /// <summary>
    /// Written when the local ship is destroyed and written again in the finish handler, so a
    /// player who survives gets the finish time here.
    /// </summary>
    public DateTime matchSelfDeathTime;

    public event EventHandler StartMatch;
    public event EventHandler FinishMatch;
    public event EventHandler MatchStarted;
    public event EventHandler SelfPlayerDeath;
    public event EventHandler SelfPlayerVictory;
    public event EventHandler SelfPlayerDefeat;
    public event EventHandler BattleStarted;
    
    /// <summary>
    /// Each event starts with an empty handler, so ShipDeath, ShipHide and Dispatcher_OnStatsChange
    /// can invoke it directly with no null check.
    /// </summary>
    public event Action<Ship> ShipDestroyed = a => {
    };

    public event Action<Ship> ShipRemoved = a => {
    };

    public event Action<Ship, int, int> StatsChanged = (a, b, c) => {
    };

    /// <summary>
    /// Null until Init reads the room's custom properties, and set back to null on despawn; the
    /// start delay reads matchTime from it.
    /// </summary>
    public RoomProps Settings {
      get;
      private set;
    }

    Common.Client.Battle.BattleController _battle;

    /// <summary>
    /// Index into App.Backend.Modes, set by SetMode. The second field is what goes into the room
    /// filter and the tutorial room's "mode" property; JoinRandom sets it to 2 on the tutorial and
    /// early-battle paths.
    /// </summary>
    private int _selectedMode;
    private int _overridedSelectedMode;

    public BattleController Battle {
      get {
        return _battle;
      }
    }

    public SettingVar Hits {
      get {
        return _hits;
      }
    }

    public SettingVar Shoots {
      get {
        return _shoots;
      }
    }

    public void SetMode(int val, int overVal) {
      _selectedMode = val;
      _overridedSelectedMode = overVal;
      
      Debug.Log("MODE --- " + _selectedMode + " " + _overridedSelectedMode);
    } 

    /// <summary>
    /// Only an upper bound is checked: with three modes, mode 3 or higher returns null.
    /// </summary>
    public BattleModeData GetBattleModeDataByMode(int mode) {

      if (mode < App.Backend.Modes.Count)
        return App.Backend.Modes[mode];
      
      return null;
    }

    public BattleModeData GetSelectedBattleModeDataByMode() {
      // The byte cast keeps only the low eight bits, so a selected mode of 257 is looked up as 1
      // and -1 as 255.
      byte id = (byte)_selectedMode;
      
      if (id < App.Backend.Modes.Count)
        return App.Backend.Modes[id];
      
      return null;
    }

    public string MapName {
      get {
        if (PhotonNetwork.room == null)
          return string.Empty;

        // The "map" property is unboxed as int and then cast to MapsBattle, so the enum member's
        // name is returned. A value stored under any other boxed type would throw here.
        return ((MapsBattle)(int)PhotonNetwork.room.CustomProperties["map"]).ToString();
      }
    }

    
    /// <summary>
    /// Phase flags advance in this order: IsGathering on gathering, Gathered at load (which clears
    /// IsGathering), Loaded once the load commands finish, PreStarted when start is announced,
    /// Started after the start delay, and Finished three units after finish. OnPhotonSpawn resets
    /// all of them except IsGathering, which despawn clears.
    /// </summary>
    public bool IsGathering {
      get;
      private set;
    }

    public bool Gathered {
      get;
      private set;
    }

    public bool Loaded {
      get;
      private set;
    }

    public bool PreStarted {
      get;
      private set;
    }

    public bool Started {
      get;
      private set;
    }

    public bool Finished {
      get;
      private set;
    }

    /// <summary>
    /// Unknown from spawn on. It becomes Defeat as soon as the local ship is destroyed, and the
    /// finish handler sets Victory or Defeat only when the finishing player is the local one.
    /// </summary>
    public BattleResult Result {
      get;
      private set;
    }

    /// <summary>
    /// Turned on by the connect-to-master callback and off in the delayed finish handler.
    /// </summary>
    public bool InGame {
      get;
      private set;
    }
    
    public bool IsMaster {
      get {
        return App.Net.IsMaster;
      }
    }
    
    public int Kills {
      get;
      private set;
    }

    public int Damage {
      get;
      private set;
    }

    public bool PlayerIsDead {
      get;
      private set;
    }
    
    /// <summary>
    /// Start 12:00:00 with death at 12:03:30 gives 3:30. If the death time is not later than the
    /// start, for example while still default, the result is zero.
    /// </summary>
    public TimeSpan SurvivalTime {
      get {
        if (matchSelfDeathTime > matchStartTime)
          return matchSelfDeathTime - matchStartTime;
        
        return TimeSpan.Zero;
      }
    }
    
    /// <summary>
    /// Zero unless matchEndTime is later than matchStartTime, which keeps a negative span from ever
    /// being returned.
    /// </summary>
    public TimeSpan MatchTime {
      get {
        if (matchEndTime > matchStartTime)
          return matchEndTime - matchStartTime;
        
        return TimeSpan.Zero;
      }
    }

    public string RoomName {
      get;
      private set;
    }

    /// <summary>
    /// The static MatchEvent events deliver every marker spawn and despawn to this instance. The
    /// hit and shoot counters are created and zeroed here once, not on each spawn.
    /// </summary>
    public Match() {
      
      MatchEvent.SpawnedEvent += this.OnPhotonSpawn;
      MatchEvent.DespawnedEvent += this.OnPhotonDespawn;
      App.Net.ConnectToMaster += this.OnConnectToMaster;
      App.Net.LeftRoom += this.OnLeftRoom;
      _hits = new SettingVar("player_hits", 0);
      _hits.SetInt(0);
      _shoots = new SettingVar("player_shoots", 0);
      _shoots.SetInt(0);
      InputModeChangedTimes = 0;
    }

    private void OnConnectToMaster(object sender, EventArgs e) {
      InGame = true;
    }

    /// <summary>
    /// Leaving the room is the point where the battle is closed and the result is sent to the
    /// backend.
    /// </summary>
    private void OnLeftRoom(object sender, EventArgs e) {
      
      Debug.Log("################### RESULT");
      ApplyReward();
    }

    /// <summary>
    /// Calls Finish(false) on the controller and then asks the backend to apply the battle result.
    /// Both need _battle, which only JoinRandom assigns.
    /// </summary>
    public void ApplyReward() {
      _battle.Finish(false);
      ITransactionResult result = App.Backend.ApplyBattleResult();
    }

    /// <summary>
    /// Each outgoing battle event is serialized and passed to App.Net.RaiseEvent with its code,
    /// addressed by TargetActors and not cached by the server. This dispatcher is handed to every
    /// BattleController that JoinRandom creates.
    /// </summary>
    private EventDispatcher _events = new EventDispatcher(delegate(byte evCode, IBattleEvent msg) {
      App.Net.RaiseEvent(evCode, msg.Serialize(), true, new RaiseEventOptions{TargetActors = new int[1], CachingOption = EventCaching.DoNotCache});
    });

    /// <summary>
    /// Clears per-match stats and phase flags, then runs Init and raises StartMatch ten frames
    /// later. As a result, StartMatch listeners see Settings and RoomName already filled whenever
    /// Init found a room.
    /// </summary>
    private void OnPhotonSpawn(object sender, EventArgs e) {
      Kills = 0;
      Damage = 0;
      Gathered = false;
      Loaded = false;
      PreStarted = false;
      Started = false;
      Finished = false;
      Result = BattleResult.Unknown;
      PlayerIsDead = false;

      InputModeChangedTimes = 0;
      // All three control types are seeded with zero, so the += in OnInputModeChanged never meets
      // a missing key.
      InputModeTimeUsed = new Dictionary<TypeControl, double> { { TypeControl.Classic, 0.0 }, { TypeControl.Hybrid, 0.0 }, { TypeControl.Steering, 0.0 }};
      LastTimeControlsChanged = App.Backend.PlayerData.Now;

      RoomName = string.Empty;
      
      Boot.WaitFrames(10, delegate {
        Init();
        this.StartMatch.SafeRaise(this, EventArgs.Empty);
      });
    }

    /// <summary>
    /// Removes Init's subscriptions one for one. If Init returned early for lack of a room, these
    /// removals do nothing, because removing a delegate an event does not hold has no effect.
    /// </summary>
    private void OnPhotonDespawn(object sender, EventArgs e) {
      IsGathering = false;
      Settings = null;

      _battle.Dispatcher.OnGatheing -= this.Dispatcher_OnGathering;
      _battle.Dispatcher.OnSpawnPlayer -= this.Dispatcher_OnSpawnPlayer;
      _battle.Dispatcher.OnLoading -= this.Dispatcher_OnLoad;
      _battle.Dispatcher.OnStart -= this.Dispatcher_OnStart;
      _battle.Dispatcher.OnHealth -= this.Dispatcher_OnHealth;
      _battle.Dispatcher.OnConsumed -= this.Dispatcher_OnConsume;
      _battle.Dispatcher.OnDestroy -= this.Dispatcher_OnDestroy;
      _battle.Dispatcher.OnFinish -= this.Dispatcher_OnFinish;
      _battle.Dispatcher.OnLeave -= this.Dispatcher_OnLeave;
      _battle.Dispatcher.OnStats -= this.Dispatcher_OnStatsChange;
      
      App.BattleInput.InputModeChanged -= this.OnInputModeChanged;
      
      App.UI.HullSails.Deinit();
      App.UI.MiniMap.Deinit();
      App.UI.Match.Deinit();

      PhotonNetwork.OnEventCall -= OnPhotonEvent;
      
      App.ShipCamera.Deinit();
      App.ObserveCamera.Deinit();
      
      this.FinishMatch.SafeRaise(this, EventArgs.Empty);
    }

    /// <summary>
    /// Starts from the default room properties stamped with the app revision. In a tutorial, the
    /// map is replaced unless the tutorial map equals MapsBattle.Count, in which case the default
    /// map stays and the mode is the override value. Otherwise the selected mode is written only
    /// when App.UseRoomProps is false.
    /// </summary>
    public Hashtable GetNewRoomProps() {
      Hashtable props = RoomProps.Default.ToHashtable(App.Version.revnum);

      if (App.TutorialHandler.IsActive) {
        
        if ((int)App.TutorialHandler.MapBattle != (int)MapsBattle.Count) {
          props["map"] = App.TutorialHandler.MapBattle;
          Debug.Log("MAP " + App.TutorialHandler.MapBattle + " " + App.TutorialHandler.ToString());
        }

        else {
          Debug.LogFormat("MAP {0}  <b>Tutor map is set to {1} so the map is random!</b>  {2}", ((MapsBattle)props["map"]), MapsBattle.Count, App.TutorialHandler);
        }
        
        
        props["mode"] = _overridedSelectedMode;
      }
      else {
        
        if(!App.UseRoomProps)
          props["mode"] = _selectedMode;
      }

      return props;
    }

    /// <summary>
    /// Filter hash for JoinRandomRoom: revision from Application.version, open set to 1, and the
    /// override mode. A room is matched on these keys, not on the selected mode.
    /// </summary>
    public Hashtable GetRoomHash() {

      Hashtable hash = new Hashtable();
      hash.Add("revnum", AppVersion.FromString(Application.version).revnum);
      hash.Add("open", 1);
      hash.Add("mode", _overridedSelectedMode);
      
      return hash;
    }

    /// <summary>
    /// Does nothing without a room, so no handler is attached in that case. Handlers are attached
    /// before the player object is instantiated, Settings must be read before _battle.Mode is set
    /// from it, and input is reset before its change event is subscribed.
    /// </summary>
    public void Init() {
      if (PhotonNetwork.room == null)
        return;

      PhotonNetwork.OnEventCall += this.OnPhotonEvent;
      _battle.Dispatcher.OnGatheing += this.Dispatcher_OnGathering;
      _battle.Dispatcher.OnSpawnPlayer += this.Dispatcher_OnSpawnPlayer;
      _battle.Dispatcher.OnLoading += this.Dispatcher_OnLoad;
      _battle.Dispatcher.OnStart += this.Dispatcher_OnStart;
      _battle.Dispatcher.OnHealth += this.Dispatcher_OnHealth;
      _battle.Dispatcher.OnConsumed += this.Dispatcher_OnConsume;
      _battle.Dispatcher.OnDestroy += this.Dispatcher_OnDestroy;
      _battle.Dispatcher.OnFinish += this.Dispatcher_OnFinish;
      _battle.Dispatcher.OnLeave += this.Dispatcher_OnLeave;
      _battle.Dispatcher.OnStats += this.Dispatcher_OnStatsChange;
      
      Settings = RoomProps.FromHashtable(PhotonNetwork.room.CustomProperties);
      _battle.Mode = (int)Settings.mode;
      RoomName = PhotonNetwork.room.Name;
      App.BattleInput.Reset();
      
      App.BattleInput.InputModeChanged += this.OnInputModeChanged;
      
      App.UI.Match.Init();

      // Instantiates the "Player" prefab in group 0 and passes the backend player name as
      // instantiation data.
      PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0, new object[] {App.Backend.PlayerName});
    }
    
    /// <summary>
    /// Every Photon event goes to the battle controller with its code and content; the sender id is
    /// not used.
    /// </summary>
    private void OnPhotonEvent(byte eventcode, object content, int senderid) {
      _battle.Execute(eventcode, content);
    }

    private void Dispatcher_OnGathering(int gatheringTime) {
      Debug.LogFormat("Dispatcher_OnGathering !");

      if (!PhotonNetwork.inRoom)
        return;

      Debug.LogFormat("OnGathering");
      IsGathering = true;

      App.UI.WaitTutor.BattleGather(gatheringTime);

    }
    
    private void Dispatcher_OnSpawnPlayer(byte playerId, PlayerEntity playerEntity, int spawnIndex, Position spawnPos) {

      // The room is closed and hidden when a player is spawned, so no one else joins a battle that
      // has begun spawning.
      PhotonNetwork.room.IsVisible = false;
      PhotonNetwork.room.IsOpen = false;

      if (!PhotonNetwork.inRoom)
        return;

      App.PlayersHolder.SpawnPlayer(playerId, playerEntity, spawnIndex, spawnPos);
    }

    /// <summary>
    /// Marks gathering as done, shows the loading splash and runs a LoadBattleCommand sequence.
    /// When every command is done, it loads view data for each ship id, spawns the local ship if
    /// that player is self and not a bot, sets Loaded and sends Ready with the local player id as a
    /// byte. Ready therefore follows the loading of battle data.
    /// </summary>
    private void Dispatcher_OnLoad(int[] shipIds, int loadTime) {
      if (!PhotonNetwork.inRoom || PhotonNetwork.room == null)
        return;
      
      Debug.LogFormat("#######  OnLoad");
      Gathered = true;
      IsGathering = false;
      
      App.PlayersHolder.Load();

      App.UI.Status.BattleLoad(loadTime);
      App.UI.ShowSplashLoading();
      
      try {
        ProcSequenceCommands q = new ProcSequenceCommands();
        q.AddCommand(new LoadBattleCommand());

        q.AllCommandsDone += delegate(object a, EventArgs b) {
          
          for (int i = 0; i < shipIds.Length; i++) {
            int shipId = shipIds[i];
            App.ViewData.LoadBattle(shipId);
          }
          if (App.PlayersHolder.SelfPlayer.NotBot && App.PlayersHolder.SelfPlayer.IsSelf)
            App.PlayersHolder.SelfPlayer.SpawnShip();

          SetKillsDamage(0, 0);

          Loaded = true;
          

          Debug.LogFormat("Sending Ready {0} {1}", App.PlayersHolder.SelfPlayer.Id, App.PlayersHolder.SelfPlayer.Name);
          _battle.Actions.Ready((byte)App.PlayersHolder.SelfPlayer.Id);
        };

        q.StartExecute();
      } 
      catch(Exception e) {
        Debug.LogError("Error Load battle " + e.Message);
      }
    }
    
    /// <summary>
    /// On the master client, a room still open or visible is closed here and ExitFromStuckRoom is
    /// raised. PreStarted is set at once, and three timers follow: after startTime the match is
    /// Started, five units after that a hint may show, and after one unit the battle UI is shown
    /// and timing begins.
    /// </summary>
    private void Dispatcher_OnStart(int startTime, byte[] botIds) {

      if (!PhotonNetwork.inRoom)
        return;

      if (PhotonNetwork.isMasterClient) 
      {
        if (PhotonNetwork.room.IsOpen || PhotonNetwork.room.IsVisible) 
        {
          PhotonNetwork.room.IsOpen = false;
          PhotonNetwork.room.IsVisible = false;
          DrataVia.App.EventsManager.Raise(EventLogic.ExitFromStuckRoom);
          Debug.Log("Room closed and Invisibility on Dispatcher_OnStart");
        }
      }

      Debug.LogFormat("OnStart");

      PreStarted = true;

      Boot.WaitTime(startTime, delegate {
        
        if(!PhotonNetwork.inRoom)
          return;

        Started = true;

        // The match clock ends Settings.matchTime seconds after now in UTC: matchTime 300 ends
        // five minutes from the current time.
        App.UI.Match.StartMatch(DateTime.UtcNow.AddSeconds(Settings.matchTime));
        App.PlayersHolder.Start();

        DrataVia.Settings.Inst.BattlesStarted.Increment();
        // BattlesStarted counts every battle, while BattlesSinceLvl6 counts only those played at
        // player level 6 or above.
        if (App.Backend.PlayerLevel >= 6) {
          DrataVia.Settings.Inst.BattlesSinceLvl6.Increment();
        }

        this.MatchStarted.SafeRaise(this, EventArgs.Empty);

        Boot.WaitTime(5, delegate {
          if (App.PlayersHolder == null || App.PlayersHolder.SelfShip == null)
            return;
          
          if (App.BattleInput.CurrentInput != TypeControl.Classic)
            return;
          
          // The hint shows only in Classic input, while the ship is unmarked, when PlayerPrefs
          // "InGameTutor" is below 3, and outside any scene whose name contains "Tutorial".
          if (!App.PlayersHolder.SelfShip.markActive 
              && PlayerPrefs.GetInt("InGameTutor", 0) < 3) {
            if (!SceneManager.GetActiveScene().name.Contains("Tutorial"))
              App.UI.pirateHook.SetActive(true);
          }
        });
      });

      
      // Bots are created right away, before the one-unit delay that fills the UI.
      if (botIds != null && botIds.Length > 0) {
        App.PlayersHolder.CreateBotPlayers(botIds);
      }

      App.UI.ShowSplashLoadingComplete();
      Boot.WaitTime(1, delegate {
        App.UI.TryShowBattle();
        App.UI.MiniMap.Init();

        if (PhotonNetwork.inRoom && PhotonNetwork.room != null) {
          App.UI.Battle.SetBombs(App.PlayersHolder.SelfPlayer.ActorEntity.Ammo.Bomb);
          App.UI.Battle.RepairSails.SetAmount(App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.Sailcloth);
          App.UI.Battle.RepairHulls.SetAmount(App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.Plank);
          App.UI.Battle.SpeedBuff.SetAmount(App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.SpeedBuff);
        }
        
        App.UI.Status.BattleStart(startTime);
        
        this.BattleStarted.SafeRaise(this, EventArgs.Empty);      
        
        AnalyticsData.BattleStart(this);
        
        matchStartTime = App.Backend.PlayerData.Now;

        // Input-mode timing restarts here, so time spent before the battle became visible counts
        // toward no mode.
        LastTimeControlsChanged = App.Backend.PlayerData.Now;
        InputModeTimeUsed[TypeControl.Classic] = 0.0;
        InputModeTimeUsed[TypeControl.Hybrid] = 0.0;
        InputModeTimeUsed[TypeControl.Steering] = 0.0;
      });
    }

    /// <summary>
    /// Ignored unless both ships are known. When the attacker is the local ship, its kills and
    /// damage are refreshed, and the target then gets the new health for the given part along with
    /// the attacker.
    /// </summary>
    private void Dispatcher_OnHealth(byte playerId, byte targetPlayerId, PartType part, int health) {
      if (!PhotonNetwork.inRoom) {
        return;
      }
      Ship target = App.PlayersHolder.GetShipByID(targetPlayerId);
      Ship player = App.PlayersHolder.GetShipByID(playerId);
        
      if(target == null || player == null)
        return;

      if (player != null) {
        if(player == App.PlayersHolder.SelfShip && App.PlayersHolder.SelfPlayer != null)
          SetKillsDamage(App.PlayersHolder.SelfPlayer.Kills, App.PlayersHolder.SelfPlayer.Damage);
        if (App.BattleLog)
          Debug.LogFormat("SetHealth \"{0}\" \"{1}\" {2} {3}", player.Name, target.Name, part, health);
      }
      else if (App.BattleLog)
          Debug.LogFormat("SetHealth \"{0}\" {1} {2}", target.Name, part, health);

      if (target != null)
        target.SetHealth(player, part, health);
    }
    
    /// <summary>
    /// Throws for an unknown ship or consume type. Times are in server milliseconds: a cooldown of
    /// curTime plus duration plus reload, for example 10 s and 20 s, gives curTime + 30000 as an
    /// absolute end passed to the button. The startTime argument is only logged.
    /// </summary>
    private void Dispatcher_OnConsume(byte playerId, int startTime, Warship.Runtime.Entity.Plain.ConsumeType type) {
      if (!PhotonNetwork.inRoom)
        return;
      
      Ship ship = App.PlayersHolder.GetShipByID(playerId);
      if (ship == null)
        throw new Exception(string.Format("OnConsume Unknown Ship \"{0}\"", playerId));
      
      if (App.BattleLog)
        Debug.LogFormat("OnConsume {0} \"{1}\" {2}", App.PlayersHolder.SelfPlayer.Id == playerId ? "Self" : "Other", ship.Name, type);
      
      ConsumableResource cons = App.Backend.GetConsumable(type);
      int curTime = PhotonNetwork.ServerTimestamp;
      int durationMS = cons.Duration * 1000;
      int reloadMS = cons.Reload * 1000;
      int totalMS = curTime + durationMS + reloadMS;

      
      if (App.BattleLog)
        Debug.LogFormat("Consuming startTime {0}, Net.time {1}, Net.timeStamp {2}, dur {3}, amt {4}, rld {5}, type {6}", startTime, PhotonNetwork.time*1000, PhotonNetwork.ServerTimestamp, durationMS, cons.Amount, reloadMS, type);
      
      switch (type) {
        case ConsumeType.Plank:
          ship.RestoreHulls(curTime, durationMS, cons.Amount);
          
          if (playerId == App.PlayersHolder.SelfPlayer.Id) {
            App.UI.Battle.RepairHulls.SetAmount(App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.Plank);
            App.UI.Battle.RepairHulls.SetCooldown(totalMS);
          }
          break;
        case ConsumeType.Sailcloth:
          ship.RestoreSails(curTime, durationMS, cons.Amount);
          if (playerId == App.PlayersHolder.SelfPlayer.Id) {
            App.UI.Battle.RepairSails.SetAmount(App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.Sailcloth);
            App.UI.Battle.RepairSails.SetCooldown(totalMS);
          }
          break;
        case ConsumeType.SpeedBuff:
          ship.BuffSpeed(curTime, durationMS, cons.Amount);

          if (playerId == App.PlayersHolder.SelfPlayer.Id) {
            App.UI.Battle.SpeedBuff.SetAmount(App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.SpeedBuff);
            App.UI.Battle.SpeedBuff.SetCooldown(totalMS);
          }
          break;
        default:
          throw new Exception(String.Format("Unknown Consume Type \"{0}\"", type));
      }
    }
    
    /// <summary>
    /// The finish is handled three units later through Dispatcher_OnFinishDelay.
    /// </summary>
    private void Dispatcher_OnFinish(int playerId, bool won) {
      Boot.WaitTime(3, delegate {
        
        Dispatcher_OnFinishDelay(playerId, won);
        
      });
    }
    
    /// <summary>
    /// Copies the local ship's kills and damage and ranks teammates by damage from high to low.
    /// With damages 800, 500 and 300 where self has 500, the place is 2, and a player missing from
    /// the list gets 0. A ship still alive is stopped, and Result and the victory or defeat events
    /// are set only for the local player.
    /// </summary>
    private void Dispatcher_OnFinishDelay(int playerId, bool won) {
      if (!PhotonNetwork.inRoom)
        return;

      Kills = App.PlayersHolder.SelfShip.Kills;
      Damage = App.PlayersHolder.SelfShip.Damage;
      Finished = true;
      
      Ship ship = App.PlayersHolder.GetShipByID(playerId);
      
      Debug.LogFormat("OnFinish Player {0} {1}", ship.Name, (won ? "victory" : "defeat"));

      var teammates = new List<Player>(App.PlayersHolder.Teammates);
      teammates.Sort(SortPlayersByDamage);

      playerPlaceOnFinish = teammates.IndexOf(App.PlayersHolder.SelfPlayer) + 1;
      // The statistics table keeps the final standings for the reward, which may come after the ships are despawned.
      App.UI.Table.ShowPlayersStats();

      if (ship.NotDead)
        ship.StopShip();

      if (playerId == App.PlayersHolder.SelfPlayer.Id) {
        Result = won ? BattleResult.Victory : BattleResult.Defeat;
        if(won)
          this.SelfPlayerVictory.SafeRaise(this, EventArgs.Empty);
        else
          this.SelfPlayerDefeat.SafeRaise(this, EventArgs.Empty);
      }

      InGame = false;
      matchSelfDeathTime = App.Backend.PlayerData.Now;
      
      AnalyticsData.BattleEnd(this, AnalyticsData.QuitReason.Normal);
      FacebookSDK.BattleFinished(App.Backend.Battles);
    }
    
    /// <summary>
    /// Orders by Damage from high to low. A null on either side compares as equal, so it keeps no
    /// defined position.
    /// </summary>
    private int SortPlayersByDamage(Player left, Player right) {
      if(right == null || left == null)
        return 0;
      
      return right.Damage.CompareTo(left.Damage);
    }
    
    /// <summary>
    /// A remote player who leaves with a living ship has that ship marked dead through ShipDeath,
    /// which raises ShipDestroyed as for a kill. Unknown ships, dead ships and the local ship are
    /// ignored.
    /// </summary>
    private void Dispatcher_OnLeave(byte playerId) {
      Ship ship = App.PlayersHolder.GetShipByID(playerId);
      if (ship == null || ship.Dead) {
        return;
      }

      if (ship.Player.IsSelf) {
        return;
      }

      ShipDeath(ship);
    }

    /// <summary>
    /// A repeated destroy for a ship already dead returns after the stats snapshot, so
    /// ShipDestroyed fires once per ship. The death is recorded before the killer is set. When the
    /// local ship dies, Result becomes Defeat, the menu camera becomes a death cam at the wreck,
    /// the ship camera is torn down and the death time is stored.
    /// </summary>
    private void Dispatcher_OnDestroy(byte playerId, byte targetPlayerId) {
      if (!PhotonNetwork.inRoom)
        return;

      Kills = App.PlayersHolder.SelfShip.Kills;
      Damage = App.PlayersHolder.SelfShip.Damage;

      Ship target = App.PlayersHolder.GetShipByID(targetPlayerId);
      if (target.Dead)
        return;

      ShipDeath(target);
      
      Ship player = App.PlayersHolder.GetShipByID(playerId);
      target.SetKiller(player);

      if (player == App.PlayersHolder.SelfShip) {
        SetKillsDamage(App.PlayersHolder.SelfPlayer.Kills, App.PlayersHolder.SelfPlayer.Damage);
        App.UI.FragReward.Show(App.Backend.KillReward.Value);
      }

      if (target.IsMine) {
        Result = BattleResult.Defeat;
        App.UI.Death.Init(player);
        App.MenuCamera.InitAsDeathCam(target.gameObject.transform.position);
        Boot.PlaceCam(App.MenuCamera.CamSlot.transform);
        App.MenuCamera.SetTarget(target.View.camFrontDist, target.View.shipHeightMax, true);
        App.ShipCamera.Deinit();
        this.SelfPlayerDeath.SafeRaise(this, EventArgs.Empty);
        matchSelfDeathTime = App.Backend.PlayerData.Now;

        PlayerIsDead = true;

        Debug.LogFormat("<color=red><b>Player is dead!</b></color> Time until death (seconds) = {0}", (int)SurvivalTime.TotalSeconds);

        AnalyticsData.BattleEnd(this, AnalyticsData.QuitReason.Normal);
        FacebookSDK.BattleFinished(App.Backend.Battles);
      }
    }

    /// <summary>
    /// Passes whatever GetShipByID returns for the id straight to StatsChanged, along with the
    /// damage and kill values received.
    /// </summary>
    private void Dispatcher_OnStatsChange(byte playerId, int damage, int kills) {
      var ship = App.PlayersHolder.GetShipByID(playerId);
      StatsChanged(ship, damage, kills);
    }
    
    private void SetKillsDamage(int kills, int damage) {
   
    }

    /// <summary>
    /// The ship's state is changed before listeners are told, so ShipDestroyed handlers already see
    /// it dead.
    /// </summary>
    private void ShipDeath(Ship ship) {
      ship.SetDeath();
      ShipDestroyed(ship);
    }

    private void ShipHide(Ship ship) {
      ship.Hide();
      ShipRemoved(ship);
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
      Debug.LogFormat("OnPhotonPlayerDisconnected {0} {1}", otherPlayer.ID, otherPlayer.NickName);
    }

    /// <summary>
    /// Asks the backend for tokens, then builds a fresh battle controller from the battle token,
    /// the backend consumables and cannonball types, and the shared event dispatcher. The profile
    /// token becomes player properties. A tutorial always creates its own room, whose size comes
    /// from the mode after the first battle and is -1 before it. Other players join a random
    /// matching room after more than four battles and create a room otherwise; for example, 3
    /// battles creates and 5 joins. If the tokens cannot be obtained, the main menu is shown and
    /// the client disconnects.
    /// </summary>
    public void JoinRandom() {
      App.Backend.GetServiceTokens(
        delegate(string battleToken, string profileToken) {
          _battle = new Common.Client.Battle.BattleController(battleToken,
            new WorldEntity(App.Backend.Resources.Consumables, App.Backend.CannonballTypes), _events);
          PhotonNetwork.player.SetCustomProperties(App.Net.CreatePlayerProps(profileToken), null, false);
          
          Debug.LogFormat("Trying Join Random Room");
          
          if (App.TutorialHandler.IsActive) 
          {
          
            App.Match.SetMode(App.TutorialHandler.Mode, 2);
            
            if (App.Backend.Battles > 0) {
              App.Net.CreateRoomTutorial(App.Match.GetSelectedBattleModeDataByMode().MaxPlayers);
            } 
            else {
              App.Net.CreateRoomTutorial(-1);
            }
          }
          else 
          {
            
            if (App.Backend.Battles > 4) {
              BattleModeData mode = App.Match.GetSelectedBattleModeDataByMode();
              Hashtable filter = App.Match.GetRoomHash();
              App.Net.JoinRandomRoom(filter, (byte)mode.MaxPlayers);
            } 
            else {
              BattleModeData mode = App.Match.GetSelectedBattleModeDataByMode();
              
              // Keeps the selected mode and sets the override to 2. The mode data above was read
              // before this call, but it still comes from the same selected mode.
              App.Match.SetMode(App.Match.SelectedMode, 2);
              
              App.Net.CreateRoomTutorial(mode.MaxPlayers);
            }
            
          }
          
        }, 

        delegate {
          
          App.UI.ShowMainMenu();  
          App.Net.Disconnect();
          
        }
      );
    }

    public int SelectedMode {
      get {
        return _selectedMode;
      }
    }

    /// <summary>
    /// Zero until the delayed finish handler runs. 1 means the most damage among the teammates.
    /// </summary>
    public int PlayerPlaceOnFinish {
      get {
        return playerPlaceOnFinish;
      }
    }
    
    public int InputModeChangedTimes {
      get;
      private set;
    }

    public Dictionary<TypeControl, double> InputModeTimeUsed {
      get;
      private set;
    }

    public DateTime LastTimeControlsChanged {
      get;
      private set;
    }
    /// <summary>
    /// Object1 is the old mode and Object2 the new one. The seconds since the last change are added
    /// to the old mode, and a change to the same mode is ignored. For example, Classic from
    /// 10:00:00 to a switch at 10:01:30 adds 90 to Classic and moves the mark to 10:01:30.
    /// </summary>
    private void OnInputModeChanged(object sender, EventArgsGeneric<TypeControl, TypeControl> e) {
      Debug.LogFormat("<b>Match OnInputModeChanged(): got yer mode changed!</b> old = {0}, new = {1}, current times = {2}", e.Object1, e.Object2, InputModeChangedTimes);
      if (e.Object1 != e.Object2) {
        InputModeChangedTimes += 1;
        Debug.LogFormat("Match OnInputModeChanged(): now it's {0} times!", InputModeChangedTimes);
        InputModeTimeUsed[e.Object1] += (App.Backend.PlayerData.Now - LastTimeControlsChanged).TotalSeconds;
        LastTimeControlsChanged = App.Backend.PlayerData.Now;
        Debug.LogFormat("Match OnInputModeChanged(): control mode {0} was used for total {1} seconds until now!", e.Object1, InputModeTimeUsed[e.Object1]);
      }
    }

    private int playerPlaceOnFinish;
  }

  /// <summary>
  /// Holds a spawn's player entity, position and index, the same values Dispatcher_OnSpawnPlayer
  /// receives.
  /// </summary>
  public class PlayerSpawnData {
    public PlayerEntity PlayerEntity;
    
    public Position SpawnPos;
    
    public int SpawnIndex;
  }

  /// <summary>
  /// Its Photon spawn and despawn hooks are sent out through static events, so every Match that
  /// subscribed in its constructor reacts, with no reference to the spawned object needed.
  /// </summary>
  public class MatchEvent : PhotonObj {
    public static event EventHandler SpawnedEvent;
    public static event EventHandler DespawnedEvent;

    protected override void OnPhotonSpawn() {
      SpawnedEvent.SafeRaise(this, EventArgs.Empty);
    }

    protected override void OnPhotonDespawn() {
      DespawnedEvent.SafeRaise(this, EventArgs.Empty);
    }
  }
}
