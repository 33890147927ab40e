/*
 * Holds the game-data side of the partial Backend class. After authentication,
 * InitializePlayerData reads handbook sections into the properties here, sets the kill rewards and
 * seeds the morale value; most other members are thin wrappers that pass PlayerData to the action
 * objects for rewards, purchases and ship changes. Pending actions are synced every few seconds by
 * SyncCycle, morale is compared on each second tick, PlayerData updates feed the leaderboards and
 * a level-up reward summary, and a maintenance check shows or hides the maintenance window. Almost
 * every member assumes InitializePlayerData has already run.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Common.Client.Data;
using Common.Client.Extension;
using Common.Models.Results;
using Common.Client.Controllers;
using Common.Models.Reward;
using Warship.Models.Actions;
using Warship.Models.Builders;
using Warship.Models.Data;
using Warship.Models.Data.Awards;
using Warship.Models.Data.Chest;
using Warship.Models.Data.Levels;
using Warship.Models.Data.Market;
using Warship.Models.Data.Procedure;
using Warship.Models.Data.Ship;
using Warship.Models.Data.Skins;
using Warship.Models.Dummy;
using Warship.Models.State;
using Warship.Models.State.ShipState;
using CommonData = Common.Client.Data.CommonData;
using Warship.Models.Data.Effects;
using Warship.Models.IO;
using Warship.Models.State.Awards;
using Warship.Models.Tops;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using System;
using Common.Models.Top;
using Warship.Runtime.Utils;
using Resources = Warship.Models.Data.WarshipResources;

namespace DrataVia
{
    public partial class Backend
    {
        /// <summary>
        /// Last morale value reported; seeded in InitializePlayerData and compared by
        /// CheckMoraleUpdate on each second tick.
        /// </summary>
        private int _prevMorale;
        private readonly ICoroutine _coroutine;

        public SsesionData SsesionData = new SsesionData();
    
        /// <summary>
        /// Starting with an empty handler lets CheckMoraleUpdate invoke the event without a null
        /// check.
        /// </summary>
        public event System.Action<int> OnMoraleChanged = a => { };

        public PlayerData PlayerData { get; private set; }
        public RootActions Actions { get; private set; }

        public CommonData CommonData { get; private set; }
        public ActionManager ActionManager { get; private set; }
        /// <summary>
        /// Returns null while PlayerData is unset.
        /// </summary>
        public string PlayerName { get { return PlayerData?.Player.Name; } }

        public int PlayerLevel { get { return PlayerData.Level; } }
        public int PlayerMorale { get { return Resources.Morale.GetValue(PlayerData); } }
        public bool IsPremium { get { return PlayerData.Player.Premium.IsActive(PlayerData); } }
        public int CurrentShip { get { return PlayerData.Player.CurrentShip; } }
        /// <summary>
        /// CurrentShip is used as a position in the Ships handbook list, and this returns that
        /// entry's Id; e.g. CurrentShip 2 gives Ships[2].Id.
        /// </summary>
        public int CurrentShipIndex {
            get
            {
                return Ships[CurrentShip].Id;
            }
        }

        public LevelsData Levels { get; private set; }
        public PurchaseShop Purchases { get; private set; }
        public AwardsData Awards { get; private set; }
        public Procedures Procedures { get; private set; }
        public List<WarshipData> Ships { get; private set; }
        public CannonballTypes CannonballTypes { get; private set; }
        public List<MapData> Maps { get; private set; }
        public List<WarshipBattleModeData> Modes { get; private set; }
        public WarshipResources Resources { get; private set; }
        public Shop Shipyard { get; private set; }
        public Shop Orders { get; private set; }
        public Sales Sales { get; private set; }
        public Warship.Models.Data.Chest.Chests Chests { get; private set; }
        public DailyGiftData DailyGifts { get; private set; }
        public List<ShipSkinsData> SkinsData { get; private set; }
        public EffectsData EffectsData { get; private set; }
        public TopsData TopsData { get; private set; }
        public TopsController TopsController { get; private set; }
        public List<NationData> NationsData { get; private set; }
        
        /// <summary>
        /// True when the daily award's requirement counter has dropped to 0.
        /// </summary>
        public bool WasDailyTaken { get { return Awards.Daily.RequirementCounter.GetValue(PlayerData) == 0; } }
        public ConsumableResource GetConsumable(ConsumeType type)
        {
            // The enum value is the position in the Consumables list, so enum order must match the
            // handbook order.
            return Resources.Consumables[(int)type];
        }

        public ITransactionResult RewardForCommercial()
        {
            Debug.LogFormat("Backend: Rewarding For Commercial");
            return Actions.Awards.Commercial.TakeReward(PlayerData);
        }

        public ITransactionResult RewardFreeGold()
        {
            Debug.LogFormat("Backend: Rewarding For Commercial (Free Gold)");
            // A commercial view is recorded before the reward is taken, in that order.
            Actions.Awards.FreeGold.ViewCommercial(PlayerData);
            return Actions.Awards.FreeGold.TakeReward(PlayerData);
        }

        public float GetDispersion(CannonballType type)
        {
            return (float)CannonballHelper.GetDispersion(CannonballTypes, type);
        }

        public int GetBallSpeed(CannonballType type)
        {
            return CannonballHelper.GetSpeed(CannonballTypes, type);
        }

        public ITransactionResult TakeDaily()
        {
            return Actions.Awards.Daily.TakeDailyReward(PlayerData, false);
        }

        public ITransactionResult ApplyBattleResult()
        {
            return Actions.Battle.ApplyResult(PlayerData, false);
        }

        public void Purchase(string productId, string token, Action<string> ok, Action<string> failue)
        {
            // Buys from the "purchases" shop using the store token; the outcome comes back through
            // ok or failue.
            PlayerData.Commands.Buy("purchases", productId, token, ok, failue);
        }

        /// <summary>
        /// If CurrentShip is not owned, the first owned ship id in the dictionary's enumeration
        /// order becomes the current ship and is stored back on the player; with no ships at all an
        /// exception is thrown.
        /// </summary>
        public StateShip GetCurrentPlayerShip()
        {
            if (PlayerData.Player.Ships.ContainsKey(CurrentShip))
                return PlayerData.Player.Ships[CurrentShip];

            var shipIds = new List<int>(PlayerData.Player.Ships.Keys);
            if (shipIds.Count > 0)
            {
                PlayerData.Player.CurrentShip = shipIds[0];
                return PlayerData.Player.Ships[CurrentShip];
            }

            throw new Exception("Error invalid currship ");
        }

        public StateShip GetPlayerShip(int index)
        {
            return PlayerData.Player.Ships[index];
        }

        public bool HasShip(int shipIndex)
        {
            return PlayerData.Player.Ships.ContainsKey(shipIndex);
        }

        public bool LackShip(int shipIndex)
        {
            return !HasShip(shipIndex);
        }

        public ShipDummy BuildCurrentShip()
        {
            // Passes the Id from CurrentShipIndex, not the CurrentShip position.
            return ShipDummyBuilder.MakeShipDummy(PlayerData, CurrentShipIndex);
        }

        public ShipDummy BuildShipDummy(ShipEntity shipEntity)
        {
            return ShipDummyBuilder.MakeShipDummy(PlayerData, shipEntity);
        }

        public void GetServiceTokens(Action<string, string> success, Action failure)
        {
            // Waits for pending actions to sync before asking for tokens; an API error is reported
            // through failure.
            ActionManager.Sync(() =>
            {
                _api.GetServiceTokens(response =>
                {
                    success(response.battle_token, response.profile_token);
                }, error => { if (failure != null) failure(); });
            });
        }

        /// <summary>
        /// Runs once the static-data and auth commands in Initialize are done; every property below
        /// is null until then.
        /// </summary>
        void InitializePlayerData()
        {
            if (PlayerData.Player == null)
                Debug.LogFormat("Backend: Auth Login PlayerData.Player IS NULL");
            else
                Debug.LogFormat("Backend: Auth Login PlayerData.Player.Name \"{0}\"", PlayerData.Player.Name);

            App.Net.SetPlayerName(PlayerData.Player.Name);

            // The as cast leaves Actions null if the root actions are of another type.
            Actions = PlayerData.Actions.Root as RootActions;
            Awards = PlayerData.Handbook.Read<AwardsData>("awards");
            Ships = PlayerData.Handbook.Read<List<WarshipData>>("ships");
            CannonballTypes = PlayerData.Handbook.Read<CannonballTypes>("cannonball_types");
            Maps = PlayerData.Handbook.Read<List<MapData>>("maps");
            Modes = PlayerData.Handbook.Read<List<WarshipBattleModeData>>("battle_modes");
            Resources = PlayerData.Handbook.Read<WarshipResources>("resources");
            Procedures = App.Backend.PlayerData.Handbook.Read<Procedures>("procedures");
            Purchases = PlayerData.Handbook.Read<PurchaseShop>("purchases");
            Levels = PlayerData.Handbook.Read<LevelsData>("levels");
            DailyGifts = PlayerData.Handbook.Read<DailyGiftData>("awards/daily");
            Shipyard = PlayerData.Handbook.Read<Shop>("shipyard");
            Orders = PlayerData.Handbook.Read<Shop>("orders");
            Sales = PlayerData.Handbook.Read<Sales>("sales");
            Chests = PlayerData.Handbook.Read<Warship.Models.Data.Chest.Chests>("chests");
            SkinsData = PlayerData.Handbook.Read<Warship.Models.Data.Skins.Skins>("skins");
            EffectsData = PlayerData.Handbook.Read<EffectsData>("effects");
            TopsData = PlayerData.Handbook.Read<TopsData>("tops");
            // Nations come from the shared CommonData, not from the player's handbook.
            NationsData = CommonData.Read<List<NationData>>("nations");

            // Kill rewards are taken from the first battle mode's main award, casual and premium
            // tables separately.
            KillRewardNormal = Common.Client.Extension.RewardHelper.FindOneReward<MoneyReward>(Modes[0].Awards.Main.Casual);
            KillRewardPremium = Common.Client.Extension.RewardHelper.FindOneReward<MoneyReward>(Modes[0].Awards.Main.Premium);

            TopsController.Attach(PlayerData);

            // Defaults to an empty action, so the null check passes unless the field is set to
            // null.
            if (callbackInitSucces != null)
                callbackInitSucces();

            // Seeding here stops the first second tick from reporting a change from 0 to the
            // loaded morale.
            _prevMorale = PlayerMorale;
            App.AppMetricaAnalyticsService.UpdatePlayerProfile();
        }

        public MoneyReward KillRewardNormal { get; private set; }
        public MoneyReward KillRewardPremium { get; private set; }
        /// <summary>
        /// Chosen at each read, so a premium status that starts or ends mid-session takes effect at
        /// once.
        /// </summary>
        public MoneyReward KillReward { get { return IsPremium ? KillRewardPremium : KillRewardNormal; } }

        public double GetMoraleMult()
        {
            // Uses the first battle mode, like the kill rewards.
            return GetMoraleMult(Modes[0]);
        }

        public double GetMoraleMult(WarshipBattleModeData mode)
        {
            return BattleAwards.GetMoraleMult(PlayerData, mode);
        }

        public static ITransactionResult BuyShip(int shipID)
        {
            // E.g. shipID 3 gives the item id "ship_3_buy" in the "shipyard" shop.
            string itemId = string.Format("ship_{0}_buy", shipID);
            return App.Backend.Actions.Market.BuyItem(App.Backend.PlayerData, "shipyard", itemId);
        }

        public static ITransactionResult ChangeCurrentShipID(int id)
        {
            return App.Backend.Actions.ChangeShip(App.Backend.PlayerData, id);
        }

        void OnApplicationQuit()
        {
            // One last sync of pending actions.
            DoSync();
        }

        /// <summary>
        /// Waits before the first sync and then repeats until the coroutine is stopped; Initialize
        /// starts it with 5 seconds.
        /// </summary>
        IEnumerator SyncCycle(float interval)
        {
            var wait = new WaitForSeconds(interval);
            while (true)
            {
                yield return wait;
                DoSync();
            }
        }

        void DoSync()
        {
            // ActionManager is null before InitializeVariables runs, or when PlayerData.Actions is
            // not an ActionManager.
            if (ActionManager == null)
                return;

            // No completion callback is needed for background syncs.
            ActionManager.Sync(null);
        }

        void Api_OnError(string obj)
        {
            Debug.LogErrorFormat("Backend: Api Error: {0}", obj);
        }

        void Api_OnSync(TransactionResult obj)
        {
        }

        void Api_OnGet(string obj)
        {
        }

        /// <summary>
        /// The three statistics paths must match exactly and enter the player into the matching
        /// leaderboard.
        /// </summary>
        void PlayerData_OnUpdate(string path)
        {
            if (path == "statistics/damage")
            {
                Actions.Tops.Enter(PlayerData, "damage");
            }
            if (path == "statistics/kills")
            {
                Actions.Tops.Enter(PlayerData, "kills");
            }
            if (path == "statistics/wins")
            {
                Actions.Tops.Enter(PlayerData, "wins");
            }

            // A substring test, so any updated path containing "level" triggers the level-up
            // handling.
            if(path.Contains("level"))
            {
                Debug.LogFormat("Backend: PlayerData Level Changed \"{0}\"", PlayerData.Level);
                // The reward for the new level must be an AndReward; other reward types are only
                // logged.
                AndReward reward = Levels[PlayerData.Level].Reward as AndReward;
                if(reward == null)
                {
                    Debug.LogWarningFormat("Levels[{0}].Reward IS NOT \"{1}\"", PlayerData.Level, typeof(AndReward));
                }
                else
                {
                    // Amounts are assigned, not summed, so a later money reward of the same kind
                    // replaces an earlier one; e.g. [gold 10, silver 500] gives 10, 500, 0.
                    int gold = 0;
                    int silver = 0;
                    int point = 0;
                    for(int i = 0; i < reward.Rewards.Count; i++)
                    {
                        Reward curreward = reward.Rewards[i];
                        switch(curreward.Type)
                        {
                            case "money":
                                MoneyReward moneyreward = curreward as MoneyReward;
                                if(moneyreward == null)
                                {
                                    Debug.LogWarningFormat("Levels[{0}].Rewards[{1}] Expected Money Reward IS NULL", PlayerData.Level, i);
                                }
                                else
                                {
                                    switch(moneyreward.Kind)
                                    {
                                        case "gold":
                                            gold = moneyreward.Value;
                                        break;
                                        case "silver":
                                            silver = moneyreward.Value;
                                        break;
                                        case "point":
                                            point = moneyreward.Value;
                                        break;
                                        default:
                                            Debug.LogWarningFormat("Unsupported Money Kind \"{0}\"", moneyreward.Kind);
                                        break;
                                    }
                                }
                            break;
                            default:
                                Debug.LogWarningFormat("Unsupported Level Reward \"{0}\"", curreward.Type);
                            break;
                        }
                    }
                    App.UI.OnNewLevel(PlayerLevel, gold, silver, point);

                    // Analytics gets the player's current balances, not the level reward amounts.
                    Warship.Models.State.Resources.Money m = App.Backend.PlayerData.Player.Money;
                    AnalyticsData.NewLevel(m.Gold, m.Silver, m.Point);
                }

            }
        }

        /// <summary>
        /// The tick argument is not used; the value is compared to the last one seen and the event
        /// fires only on a change.
        /// </summary>
        private void CheckMoraleUpdate(int t)
        {
            int newValue = PlayerMorale;
            if(_prevMorale != newValue)
            {
                _prevMorale = newValue;
                OnMoraleChanged(newValue);
            }
        }

        /// <summary>
        /// Null or empty kinds throw; any other kind is looked up in TopsData.
        /// </summary>
        public TopData GetTopData(string kind)
        {
            if (string.IsNullOrEmpty(kind))
                throw new NotSupportedException(string.Format("Not Supported Tops Kind {0}", kind));

            return TopsData[kind];
        }

        public void GetTop(string kind, Action<TopState> onLoadTop)
        {
            if (string.IsNullOrEmpty(kind))
                throw new NotSupportedException(string.Format("Not Supported Tops Kind {0}", kind));
                
            // The leaderboard state arrives later through onLoadTop.
            _api.GetTop(kind, onLoadTop);
        }

        /// <summary>
        /// Runs on each maintenance tick, but does nothing until Initialize has created the API
        /// controller.
        /// </summary>
        public void OnCheckMaintance(object sender, System.EventArgs e)
        {
            if(_api != null)
                _api.GetStatus(status => {
                    // The response can arrive after the UI is gone, so it is dropped then.
                    if (App.UI == null || App.UI.MaintenanceWindow == null)
                        return;
                    if (status.Maintenance)
                    {
                        // Showing only when the window is inactive stops repeated ticks from
                        // reopening it.
                        if (!App.UI.MaintenanceWindow.gameObject.activeSelf)
                            App.UI.MaintenanceWindow.Show(status.MaintenanceTime);
                    }
                    else
                        App.UI.MaintenanceWindow.Hide();
                });
        }
    }
}
