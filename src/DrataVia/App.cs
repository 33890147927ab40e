using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using static DrataVia.Boot;
using static DrataVia.BackendEx;

namespace DrataVia
{
    public class App : BaseBehaviour
    {
        [SerializeField]
        private UIRoot uiRoot = null;

        [SerializeField]
        private TextAsset localization = null;

        [SerializeField]
        private AppSettings androidSettings = null;

        [SerializeField]
        private AppSettings windowsSettings = null;

        private AppSettings appSettings;
        private IUIManager<UIEnums> _uiManager;
        private ViewData viewData;
        private HttpAdv httpAdv;
        private Backend backend;
        private P2PNet net;
        private Match _match;
        private RateGameHandler rateGameHandler;
        private ShipCamera shipCamera;
        private MenuCamera menuCamera;
        private ObservingCamera observeCamera;
        private SectorsView sectorsView;
        private Purchaser purchaser;
        private IAds ads;
        private Analytics analytics;
        private AppMetricaAnalyticsService appMetricaAnalyticsService;

        private Transform temp;
        private MapMenu mapMenu;
        private MapBattle mapBattle;
        private UIBuyController buyController;
        private AppVersion version;

        private IBackEvent _backEvent;
        private ITickable _tickable;
        private INetworkRateController _networkRateController;
        private IGameLoop _gameLoop;
        private EventsManager _eventsManager;
        private IAudioManager _audioManager;
        private IPlayersHolder _playersHolder;
        private EdgeViewHolder _edgeViewHolder;
        private IBattleInputCommon _battleInput;
        private BattleFinalizer _battleFinilizer;

        private ITutorialHandler _tutorialHandler;
        private ITutorialProgress _tutorialProgress;

        public AudioMixer mixer = null;

        private bool _useTutorial;

        private static App instance;
        private bool isInited;
        private int failCount;
        private bool tryipv6;

        private const string ShipDeathAnimName = "Anim_Ship_Death_2";
        private const int MenuAdsInterval = 3;
        public event EventHandler MapMenuLoaded;

        // Shortcuts
        // --------------------------------------------------

        public static ViewData ViewData { get { return Instance.viewData; } }

        public static UIRoot UI { get { return Instance.uiRoot; } }

        public static HttpAdv Http { get { return Instance.httpAdv; } }

        public static Backend Backend { get { return Instance.backend; } }

        public static P2PNet Net { get { return Instance.net; } }

        public static Match Match { get { return Instance._match; } }

        public static ShipCamera ShipCamera { get { return Instance.shipCamera; } }

        public static MenuCamera MenuCamera { get { return Instance.menuCamera; } }

        public static ObservingCamera ObserveCamera { get { return Instance.observeCamera; } }

        public static SectorsView SectorsView { get { return Instance.sectorsView; } }

        public static Purchaser Purchaser { get { return Instance.purchaser; } }

        public static IAds Ads { get { return Instance.ads; } }

        public static Analytics Analytics { get { return Instance.analytics; } }

        public static AppMetricaAnalyticsService AppMetricaAnalyticsService { get { return Instance.appMetricaAnalyticsService; } }

        public static Transform Temp { get { return Instance.temp; } }

        public static MapMenu MapMenu { get { return Instance.mapMenu; } }

        public static MapBattle MapBattle { get { return Instance.mapBattle; } }

        public static UIBuyController BuyController { get { return Instance.buyController; } }

        public static AppVersion Version { get { return Instance.version; } }

        public static int LayerWater { get; private set; }

        public static int LayerGround { get; private set; }

        public static int LayerPerimeter { get; private set; }

        public static AppSettings AppSettings { get { return Instance.appSettings; } }

        public static IUIManager<UIEnums> UIManager => Instance._uiManager;

        public static string BackendServer { get { return AppSettings.servers[2].backend; } }

        public static string PhotonServer { get { return AppSettings.servers[2].photon; } }

        public static bool SkipStartWnd { get { return AppSettings.skipStartWnd; } }

        public static bool BattleLog { get { return AppSettings.battleLog; } }

        public static bool GoBattle
        {
            get { return AppSettings.goBattle; }
            set { AppSettings.goBattle = value; }
        }

        public static bool UseRoomProps { get { return AppSettings.useRoomProps; } }

        public static RoomProps RoomProps { get { return AppSettings.roomProps; } }

        public static IBackEvent BackEvent => Instance._backEvent;

        public static ITickable Tickable => Instance._tickable;

        public static INetworkRateController NetworkController => Instance._networkRateController;

        public static IAudioManager AudioManager => Instance._audioManager;

        public static IGameLoop GameLoop => Instance._gameLoop;

        public static EventsManager EventsManager => Instance._eventsManager;

        public static IPlayersHolder PlayersHolder => Instance._playersHolder;

        public static EdgeViewHolder EdgeViewHolder => Instance._edgeViewHolder;

        public static string DeviceID => Instance.GetDeviceId();

        public static IBattleInputCommon BattleInput => Instance._battleInput;

        public static BattleFinalizer BattleFinalizer => Instance._battleFinilizer;

        public static ITutorialHandler TutorialHandler => Instance._tutorialHandler;

        public static ITutorialProgress TutorialProgress => Instance._tutorialProgress;

        public static AudioMixer Mixer => Instance.mixer;

        // Init
        // --------------------------------------------------

        private static App Instance
        {
            get
            {
                if (instance == null)
                {
                    Init();
                }
                return instance;
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                Init();
            }
        }

        private static void Init()
        {
            instance = Boot.Transform.GetComponent<App>();

            if (instance == null)
            {
                throw new Exception("App Component Not Found In Boot");
            }

            instance._backEvent = new BackEvent(Bootstrapper.Coroutine);
            instance._backEvent.Initialize();
            instance._backEvent.NotHandled += instance.OnBackNotHandled;

            instance._tickable = new Tickable(Bootstrapper.Coroutine);
            instance._tickable.Initialize();
            instance._tickable.Start();

            instance._networkRateController = new NetworkRateController(instance._tickable);

            instance._audioManager = new AudioManager(Bootstrapper.Coroutine);

            instance._playersHolder = new PlayersHolder();

            instance._gameLoop = instance.gameObject.AddComponent<GameLoop>();
            instance._gameLoop.Run();

            instance._eventsManager = new EventsManager();
            instance._battleInput = new BattleInputCommon(instance._eventsManager);

            instance._uiManager = new UIManager();

            SetCurrentGraphicsLevel();

            UI.Init(instance.InitImpl);
        }

        private void OnBackNotHandled(object sender, EventArgs e)
        {
            if (UI && UI.DialogWindow && Boot.Localization)
            {
                UI.DialogWindow.ShowQuestion(Boot.Localization.Get("quit_from_game"), () =>
                {
                    Application.Quit();
                }, null);
            }
        }

        private void InitImpl()
        {
            if (isInited)
            {
                return;
            }

            version = AppVersion.FromString(Application.version);

            appSettings = androidSettings;

            LayerWater = LayerMask.NameToLayer("Water");
            LayerGround = LayerMask.NameToLayer("Ground");
            LayerPerimeter = LayerMask.NameToLayer("IslandPerimetr");

            var obj = new GameObject("Temp");
            obj.transform.SetParent(transform);
            temp = obj.transform;

            httpAdv = Boot.Create<HttpAdv>();

            backend = new Backend(Tickable, Bootstrapper.Coroutine);
            net = Boot.Create<P2PNet>();
            _match = new Match();
            _edgeViewHolder = new EdgeViewHolder(_match, _playersHolder);

            rateGameHandler = new RateGameHandler(this, Bootstrapper.Coroutine);

            shipCamera = Boot.Create<ShipCamera>();
            menuCamera = Boot.Create<MenuCamera>();
            observeCamera = Boot.Create<ObservingCamera>();
            sectorsView = Boot.Create<SectorsView>();
            purchaser = Boot.Create<Purchaser>();
            ads = Boot.Create<UnityAds>();

            instance._tutorialProgress = new TutorialProgress();
            instance._battleFinilizer = new BattleFinalizer(instance._eventsManager, instance._match);
            instance._tutorialHandler = new TutorialHandler();

            buyController = Boot.Create<UIBuyController>();

            Boot.PreSpawn<PhotonObj>("MatchEvent");
            Boot.PreSpawn<PhotonObj>("Player");
            Boot.PreSpawn<PhotonObj>("Ship");
            Boot.PreSpawn<WeaponSector>();
            Boot.PreSpawn<SupportWeaponSector>();
            Boot.PreSpawn<SupportGun>();
            Boot.PreSpawn<GunSquad>();
            Boot.PreSpawn<Ball>();
            Boot.PreSpawn<SectorView>();
            Boot.PreSpawn<AnimShipDeath>(ShipDeathAnimName);
            Boot.PreSpawn<MapEdgeView>();

            analytics = Boot.Create<Analytics>();

            analytics.Init();

            analytics.Add(Boot.Create<UnityAnalytics>().Init());
            analytics.Add(Boot.Create<AppsFlyerAnalyticsService>().Init());
            appMetricaAnalyticsService = Boot.Create<AppMetricaAnalyticsService>();
            analytics.Add(appMetricaAnalyticsService.Init());

            Debug.LogFormat("Backend {0}", BackendServer);
            Debug.LogFormat("Photon {0}", PhotonServer);

            Boot.Localization.Load(localization.text);

            Invoke("GetVersion", 2f);

            isInited = true;
        }

        private void GetVersion()
        {
            var serverUrl = failCount <= 2 ? BackendServer : "0:0:0:0:0:ffff:cb00:7101";
            if (failCount > 2)
            {
                failCount = 0;
                tryipv6 = true;
            }

            Http.SendGet(string.Concat(serverUrl, "current"), OnServerVersionComplete, OnServerVersionFailed);

            string hostName = Dns.GetHostName();

            IPHostEntry myIPs = Dns.GetHostEntry(hostName);

            IPAddress[] addr = myIPs.AddressList;

            IPAddress myLocalIp = addr[addr.Length - 1];

            string telephoneIP = myLocalIp.ToString();

            bool isV6 = myLocalIp.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;

            Debug.LogFormat($"{name} GetVersion: my IP = {telephoneIP}, is it v6 = {isV6}");


            Analytics?.DebugEvent("starting_GetVersion", new Dictionary<string, object>
            {
                {"IP", telephoneIP},
                {"isIPv6", isV6}
            });

            Analytics?.ForceSend();
        }

        public string GetDeviceId()
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");

            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");


            return secure.CallStatic<string>("getString", contentResolver, "android_id");
        }

        private void OnServerVersionFailed(string error)
        {
            Debug.LogErrorFormat("App: OnServerVersionFailed() : {0}", error);

            failCount++;

            Analytics?.DebugEvent("starting_OnServerVersionFailed", new Dictionary<string, object>
                {
                    {"error", error}
                });

            Analytics?.ForceSend();

            Boot.WaitTime(1, GetVersion);
        }

        private void OnServerVersionComplete(string strVersion)
        {
            if (tryipv6)
            {
                Analytics?.DebugEvent("starting_try_ipv6_VERSION_COMPLETE");

                Analytics?.ForceSend();
            }

            failCount = 0;
            tryipv6 = false;

            int.TryParse(strVersion, out var revnum);

            Analytics?.DebugEvent("starting_OnServerVersionComplete");

            Analytics?.ForceSend();

            if (revnum > version.revnum)
            {
                Analytics?.DebugEvent("starting_OnServerVersionComplete_DifferentVersion", new Dictionary<string, object>
                {
                    {"server_version", revnum},
                    {"client_version", version.revnum}
                });

                Analytics?.ForceSend();

                Debug.LogWarningFormat("App: OnServerVersionComplete(): Old App Version {0}: expected {1}", version.revnum, revnum);

                UI.ShowNewVersion();
            }
            else
            {
                viewData = Boot.Create<ViewData>();

                backend.Initialized += OnBackendInitialized;
                backend.Initialize();
            }
        }

        private void OnBackendInitialized(object sender, EventArgs e)
        {
            backend.Initialized -= OnBackendInitialized;
            var eventName = "starting_OnBackendInitialized";

            Analytics?.DebugEvent(eventName);

            Analytics?.ForceSend();

            StartCoroutine(Purchaser.Init(ProceedInit, () =>
            {
                eventName = "starting_PurchaserInit_Failed";

                Analytics?.DebugEvent(eventName);

                Analytics?.ForceSend();
            }));
        }

        private void ProceedInit()
        {
            UI.Splash.SetLoadingComplete();
            WaitFrames(1, FinishInit);
        }

        private void FinishInit()
        {
            var eventName = "starting_FinishInit";

            Analytics?.DebugEvent(eventName);

            Analytics?.ForceSend();

            UI.LoadMenu();
            UI.LoadBattle();

            net.Init(() => { });

            if (backend.IsNewUser || TutorialProgress.CurrentStep != TutorialEnums.Undefined)
            {
                if (TutorialProgress.CurrentStep != TutorialEnums.Finished)
                {
                    _tutorialHandler.Initialize();
                    if (backend.IsNewUser && TutorialProgress.CurrentStep == TutorialEnums.Undefined)
                    {
                        TutorialProgress.CurrentStep = TutorialEnums.step_1;
                    }
                    _tutorialHandler.Start((int) TutorialProgress.CurrentStep);

                    if (_tutorialHandler.StartBattle)
                    {
                        GoToBattle(1);
                    }
                    else
                    {
                        GotoMenu();
                    }
                }
                else
                {
                    GotoMenu();
                }
            }
            else
            {
                GotoMenu();
            }
        }

        // Helpers
        // --------------------------------------------------

        public static void OpenStoreAppPage()
        {
            Application.OpenURL(
                #if UNITY_ANDROID
                "market://details?id=" + Application.identifier
                #else
                "ms-windows-store://pdp/?ProductId=YOUR_STORE_PRODUCT_ID"
                #endif
            );
        }

        public static AnimShipDeath SpawnAnimShipDeath()
        {
            return Boot.Spawn<AnimShipDeath>(ShipDeathAnimName);
        }

        public static MapEdgeView SpawnMapEdgeView()
        {
            return Boot.Spawn<MapEdgeView>();
        }

        public static Vector2 CamRot
        {
            get
            {
                #if UNITY_EDITOR || UNITY_STANDALONE_WIN
                var sensitivity = 0.1f + 0.35f * Mathf.Clamp01(Settings.Inst.Sensitivity.Float);
                return new Vector2(CnControls.CnInputManager.GetAxis("Mouse X") * sensitivity, -CnControls.CnInputManager.GetAxis("Mouse Y") * sensitivity);
                #else
                var sensitivity = 0.05f + 0.35f * Mathf.Clamp01(Settings.Inst.Sensitivity.Float);
                return new Vector2(CnControls.CnInputManager.GetAxis("CamX") * sensitivity, CnControls.CnInputManager.GetAxis("CamY") * sensitivity);
                #endif
            }
        }

        public static int GraphicsLevel
        {
            get { return Settings.Inst.GraphicsLevel.Int; }
        }

        public static void SetGraphicsLevel(int level)
        {
            Settings.Inst.GraphicsLevel.SetInt(level);

            QualitySettings.SetQualityLevel(level);
        }

        private static void SetCurrentGraphicsLevel()
        {
            SetGraphicsLevel(GraphicsLevel);
        }

        public static void GotoMenu()
        {
            Debug.Log("GO TO MENU");
            UI.ShowSplashLoading();

            Net.Disconnect();
            LoadMapMenu(() =>
            {
                MenuCamera.Deinit();

                PlaceCam(MenuCamera.CamSlot.transform);
                MenuCamera.Init(MapMenu.CamSlot.position, false);
                MapMenu.ViewShip(Backend.CurrentShipIndex);

                UI.ShowSplashLoadingComplete();

                UI.ShowMainMenu();

                UI.MessageContoller.endCallback = () =>
                {
                    UI.ShowStartingScreens();
                };
                UI.MessageContoller.Init();

                if (GoBattle)
                {
                    GoBattle = false;
                    WaitTime(WndNum * 0.5f, () => GoToBattle(1));
                }

                EventHandlerExtensions.SafeRaise(Instance.MapMenuLoaded, Instance, EventArgs.Empty);
            });
        }

        public static void BattleRandom()
        {
            if (PhotonNetwork.connectedAndReady)
            {
                Match.JoinRandom();
            }
            else
            {
                UI.ShowMainMenu();
                Net.Disconnect();
            }
        }

        public static bool IsMapMenu
        {
            get { return Instance.mapMenu != null; }
        }

        public static bool IsMapBattle
        {
            get { return Instance.mapBattle != null; }
        }

        public static void LoadMapMenu(Action callback)
        {
            ReturnCam();

            Instance.LoadMapMenuImpl("Map_Menu", () =>
            {
                Resources.UnloadUnusedAssets();
                GC.Collect();

                AudioManager.SetCurrentSoundVolume();
                AudioManager.SetCurrentMusicVolume();

                callback();
            });
        }

        public static void LoadMapBattle(Action callback = null)
        {
            ReturnCam();

            MenuCamera.Deinit();

            var map = (AppSettings.useRoomProps) ? AppSettings.mapBattle.ToString() : Match.MapName;

            if (String.IsNullOrEmpty(map))
            {
                throw new Exception("Invalid Option");
            }

            Instance.LoadMapBattleImpl(map, () =>
            {
                AudioManager.SetCurrentSoundVolume();
                AudioManager.SetCurrentMusicVolume();

                PlaceCam(MapBattle.CamSlot);

                callback?.Invoke();
            });
        }

        private void LoadMapMenuImpl(string name, Action callback)
        {
            mapMenu = null;
            mapBattle = null;

            Boot.LoadMap(name, () =>
            {
                mapMenu = Boot.Map as MapMenu;

                if (mapMenu == null)
                {
                    throw new Exception(string.Format("Menu Map Not Found In \"{0}\"", name));
                }

                callback();
            });
        }

        private void LoadMapBattleImpl(string name, Action callback)
        {
            mapMenu = null;
            mapBattle = null;

            Boot.LoadMap(name, () =>
            {
                mapBattle = Boot.Map as MapBattle;

                if (mapBattle == null)
                {
                    throw new Exception(string.Format("Battle Map Not Found In \"{0}\"", name));
                }

                callback();
            });
        }

        private static void ShowForcedAds()
        {
            if (WasRealMoneySpent())
            {
                return;
            }

            var value = Settings.Inst.MenuAdsViews;
            var counter = value.Int + 1;

            if (counter >= MenuAdsInterval)
            {
                value.SetInt(0);
                Ads.ShowForced();
            }
            else
            {
                value.SetInt(counter);
            }
        }

        public static void GoToBattle(int mode)
        {
            Match.SetMode(mode, mode);
            UI.ShowWaitTutor();
            
            EventHandler temp = null;
            PhotonNetwork.networkingPeer.DisconnectTimeout = 25000;
            PhotonNetwork.networkingPeer.QuickResendAttempts = 3;
            PhotonNetwork.networkingPeer.SentCountAllowance = 10;
            temp = (a, b) =>
            {
                Net.ConnectToMaster -= temp;
                App.BattleRandom();
            };
            Net.ConnectToMaster += temp;

            Net.InitializeConnection();
        }
    }

    public class AppMetricaAnalyticsService : BaseObj, IAnalytics
    {
        YandexAppMetricaUserProfile userProfile;

        public YandexAppMetricaNameAttribute userName = new YandexAppMetricaNameAttribute();
        public YandexAppMetricaCounterAttribute paid_total = new YandexAppMetricaCounterAttribute("paid_total");
        public YandexAppMetricaNumberAttribute level = new YandexAppMetricaNumberAttribute("level");
        public YandexAppMetricaNumberAttribute battles = new YandexAppMetricaNumberAttribute("battles");
        public YandexAppMetricaNumberAttribute hard_currency_balance = new YandexAppMetricaNumberAttribute("hard_currency_balance");
        public YandexAppMetricaNumberAttribute soft_currency_balance = new YandexAppMetricaNumberAttribute("soft_currency_balance");
        public YandexAppMetricaNumberAttribute ruby_currency_balance = new YandexAppMetricaNumberAttribute("ruby_currency_balance");
        public YandexAppMetricaStringAttribute profileID = new YandexAppMetricaStringAttribute("profileID");
        public YandexAppMetricaNumberAttribute premium_status = new YandexAppMetricaNumberAttribute("premium_status");
        public YandexAppMetricaStringAttribute reg_date = new YandexAppMetricaStringAttribute("reg_date");
        public YandexAppMetricaBooleanAttribute payer = new YandexAppMetricaBooleanAttribute("payer");

        private Dictionary<string, object> paramDictionary = new Dictionary<string, object>();

        public IAnalytics Init()
        {
            userProfile = new YandexAppMetricaUserProfile();
            return this;
        }

        public void Event(string eventName)
        {
            Debug.Log($"AppsMetrica reporting event = \"{eventName}\"");

            AppMetrica.Instance.ReportEvent(eventName);
        }

        public void Event(string eventName, string param)
        {
            paramDictionary.Clear();

            paramDictionary.Add("param", param);

            Debug.Log($"AppsMetrica reporting event  = \"{eventName}\" with param = {param} ");

            AppMetrica.Instance.ReportEvent(eventName, paramDictionary);
        }

        public void Event(string eventName, string pName, string pValue)
        {
            paramDictionary.Clear();

            paramDictionary.Add(pName, pValue);

            AppMetrica.Instance.ReportEvent(eventName, paramDictionary);
        }

        public void Event(string eventName, params string[] values)
        {
            paramDictionary.Clear();

            for (var i = 0; i < values.Length / 2; i++)
            {
                paramDictionary.Add(values[i * 2], values[i * 2 + 1]);
            }

            AppMetrica.Instance.ReportEvent(eventName, paramDictionary);
        }

        public void Event(string eventName, Dictionary<string, object> parameters)
        {
            Debug.Log($"AppsMetrica reporting event  = \"{eventName}\" with DICTIONARY OF PARAMS");

            AppMetrica.Instance.ReportEvent(eventName, parameters);
        }

        public void Purchase(string currency, string revenue)
        {
            Debug.Log($"{name} Purchase: currency = {currency}, revenue = {revenue}");
        }

        public void ForceSend()
        {
            AppMetrica.Instance.SendEventsBuffer();
        }

        public void UpdatePlayerProfile(YandexAppMetricaUserProfileUpdate update)
        {
            userProfile.Apply(update);
            AppMetrica.Instance.ReportUserProfile(userProfile);

            Debug.Log($"{name} UpdatePlayerProfile: this.userProfile.GetUserProfileUpdates().Count = {userProfile.GetUserProfileUpdates().Count}");

            if (userProfile.GetUserProfileUpdates().Count > 5000)
                Debug.LogWarningFormat("<color=red><b>IT'S OVER 5000!!!</color></b>");
        }

        public void UpdatePlayerProfile()
        {
            userProfile.Apply(userName.WithValue(App.Backend.PlayerData.Player.Name));

            userProfile.Apply(level.WithValue(App.Backend.PlayerLevel));

            userProfile.Apply(battles.WithValue(App.Backend.Battles));

            userProfile.Apply(hard_currency_balance.WithValue(App.Backend.PlayerData.Player.Money.Gold));

            userProfile.Apply(soft_currency_balance.WithValue(App.Backend.PlayerData.Player.Money.Silver));

            userProfile.Apply(ruby_currency_balance.WithValue(App.Backend.PlayerData.Player.Money.Point));

            userProfile.Apply(profileID.WithValue(App.Backend.PlayerData.Player.Id));

            AppMetrica.Instance.SetUserProfileID(App.Backend.PlayerData.Player.Id);

            userProfile.Apply(premium_status.WithValue((App.Backend.PlayerData.Player.Premium.EndTime - App.Backend.PlayerData.Now).Days));

            Debug.Log($"AppMetricaAnalyticsService UpdatePlayerProfile: reg_date = {App.Backend.PlayerData.Player.Statistics.InitializeTime.ToShortDateString()}");
            userProfile.Apply(reg_date.WithValue(App.Backend.PlayerData.Player.Statistics.InitializeTime.ToShortDateString()));

            userProfile.Apply(payer.WithValue(WasRealMoneySpent()));

            AppMetrica.Instance.ReportUserProfile(userProfile);

            Debug.Log($"{name} UpdatePlayerProfile: this.userProfile.GetUserProfileUpdates().Count = {userProfile.GetUserProfileUpdates().Count}");
            if (userProfile.GetUserProfileUpdates().Count > 5000)
                Debug.LogWarningFormat("<color=red><b>IT'S OVER 5000!!!</color></b>");

        }
    }

    public class AppsFlyerAnalyticsService: BaseObj, IAnalytics
    {
        public IAnalytics Init()
        {
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");

            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");

            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
            AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
            return this;
        }

        public void Event(string eventName, string[] args) 
        {
        }

        public void Event(string eventName, Dictionary<string, object> parameters) 
        {
        }

        public void Event(string eventName)
        {
            Event(eventName, string.Empty, string.Empty);
        }

        public void Event(string eventName, string eventParam)
        {
            Event(eventName, eventParam, string.Empty);
        }

        public void Event(string eventName, string eventParam, string str)
        {
            AppsFlyer.trackEvent(eventName, eventParam);
        }

        public void Purchase(string currency, string revenue)
        {
            var dict = new Dictionary<string, string>();
            dict.Add("af_currency", currency);
            dict.Add("af_revenue", revenue);
            dict.Add("af_quantity", "1");

            AppsFlyer.trackRichEvent("af_purchase_new", dict);
        }

        public void ForceSend()
        {
        }

        public void Flush()
        {
        }
    }
}
