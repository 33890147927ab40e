/*
 * Sets up the Backend and its login. Initialize picks an auth controller, builds the API
 * controller, CommonData, TopsController and PlayerData, then runs a command sequence that loads
 * static data and authenticates the user; when it is done it loads player data, starts a 5-second
 * sync loop, hooks the morale check to the second tick and raises Initialized. ReInitialize links
 * a Google account to the current one and raises ReInitialized. The constructor only hooks the
 * maintenance check.
 */
using Common.Client.Controllers;
using Common.Client.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Common.Models.Top;
using UnityEngine;
using Warship.Models.Actions;
using Warship.Models.Builders;
using Warship.Models.Data.Awards;
using Warship.Models.State.ShipState;
using Warship.Models.Tops;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using Common.Client.Extension;
using Common.Models.Data;
using Common;
using System;
using Warship.Runtime.Utils;
using System.Collections.Generic;
using Warship.Runtime.Data;
using Warship.Runtime;
using Warship.Runtime.Data;
using Warship.Runtime.Utils;
using Warship.Models.Data.Market;
using Warship.Models.Data;
using Warship.Models.Data.Levels;
using Warship.Models.IO;
using Warship.Models.Data.Awards;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;
using Warship.Models.State.ShipState;
using Warship.Runtime.Entity.Plain;
using Warship.Models.Data.Market;
using Warship.Models.Data.Procedure;
using Warship.Models.Data.Ship;
using Warship.Models.Data.Skins;
using Warship.Models.State;
using Warship.Models.Tops;
using System.Collections.Generic;
using Warship.Runtime.Entity.Ship;
using Common.Client.Extension;
using Warship.Models.Data.Effects;

namespace DrataVia
{
    using CommonData = Common.Client.Data.CommonData;

    public partial class Backend
    {
        Common.Client.Controllers.ApiController _api;

        public event System.EventHandler Initialized;
        public event System.EventHandler ReInitialized;

        /// <summary>
        /// Chosen in InitAuth and shared by the API controller and PlayerData.
        /// </summary>
        public IAuthController _auth { get; private set; }
        /// <summary>
        /// Makes InitAuth replace the universal controller even when it is active; cleared only on
        /// the Google path.
        /// </summary>
        public bool force;
        /// <summary>
        /// Set in InitAuth when no login token is cached, and reported to analytics there.
        /// </summary>
        private bool _isNewUser = false;

        private System.Action callbackInitSucces = () => { };
        private System.Action callbackInitFailure = () => { };

        public Backend(ITickable tickable, ICoroutine coroutine)
        {
            tickable.CheckMaintance += OnCheckMaintance;
            _coroutine = coroutine;
        }

        public bool IsNewUser
        {
            // Based on battle count rather than _isNewUser; false until PlayerData exists.
            get { return (PlayerData != null) ? PlayerData.Player.Statistics.Battles == 0 : false; }
        }

        public int Battles
        {
            get { return (PlayerData != null) ? PlayerData.Player.Statistics.Battles : 0; }
        }

        public void CheckExsist(System.Action<bool> callback, System.Action<string> callbackError)
        {
            // Requires a signed-in Google Play Games session to supply the ID token.
            string token = GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken();
            Debug.Log("CHECK EXIST " + _auth.GetType());
            _auth.CheckExist(token, callback, callbackError);
        }

        public void SignOut()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        }

        public void Initialize()
        {
            var name = "starting_Initialize";
            if (App.Analytics != null)
                App.Analytics.DebugEvent(name);

            if(App.Analytics != null)
                App.Analytics.ForceSend();

            // Must run before the commands are built, since they take CommonData, PlayerData and
            // _auth.
            InitializeVariables();
            var psq = new Common.ProcSequenceCommands();
            psq.AddCommand(new LoadStaticDataCommand(CommonData));
            psq.AddCommand(new AuthUserCommand(PlayerData, _auth));
            // When all commands report done, player data is loaded before the sync loop and
            // Initialized, which rely on it.
            psq.AllCommandsDone += (a, b) =>
            {
                name = "starting_AllCommandsDone";

                if (App.Analytics != null)
                    App.Analytics.DebugEvent(name);

                if (App.Analytics != null)
                    App.Analytics.ForceSend();

                InitializePlayerData();
                _coroutine.StartCoroutine(SyncCycle(5f));
                // Subscribed after InitializePlayerData has seeded the previous morale value.
                Boot.OnSecondTick += CheckMoraleUpdate;
                Initialized.SafeRaise(this, EventArgs.Empty);   
            };

            psq.StartExecute();
        }

        void InitializeVariables()
        {
            var name = "starting_InitializeVariables";
            if (App.Analytics != null)
                App.Analytics.DebugEvent(name);

            if(App.Analytics != null)
                App.Analytics.ForceSend();

            // Must come first, since the API controller and PlayerData both take the chosen _auth.
            InitAuth();

            _api = new Common.Client.Controllers.ApiController(App.BackendServer, App.Http, _auth);
            _api.OnError += Api_OnError;
            _api.OnSync += Api_OnSync;
            _api.OnGet += Api_OnGet;

            CommonData = new CommonData(_api, Settings.Inst);
            TopsController = new TopsController(_api);
            PlayerData = new PlayerData(_api, _auth, CommonData, TopsController);
            // The as cast yields null for another type; DoSync checks for that.
            ActionManager = PlayerData.Actions as ActionManager;
            PlayerData.OnUpdate += PlayerData_OnUpdate;
        }

        public void ReInitialize()
        {
            // A new Google controller is passed along with the current _auth to AddAccountCommand;
            // _auth itself is not replaced here.
            IAuthController  currAuth = _auth;
            currAuth = new GoogleAuthController(App.BackendServer, Settings.Inst, App.Http);
            
            var psq = new Common.ProcSequenceCommands();
            psq.AddCommand(new AddAccountCommand(PlayerData, currAuth, _auth));
            psq.AllCommandsDone += (a, b) =>
            {
                var name = "reInitialize_AllCommandsDone";

                if (App.Analytics != null)
                    App.Analytics.DebugEvent(name);

                if (App.Analytics != null)
                    App.Analytics.ForceSend();

                ReInitialized.SafeRaise(this, EventArgs.Empty); 
            };
            psq.StartExecute();
        }

        /// <summary>
        /// Stored in PlayerPrefs as 1 or 0; a missing key reads as false.
        /// </summary>
        public bool withoutGoogle
        {
            get
            {
                return PlayerPrefs.GetInt("noGoogle", 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("noGoogle", value ? 1 : 0);
            }
        }

        void InitAuth()
        {

            _isNewUser = String.IsNullOrEmpty(Settings.Inst.Get("login_token_cache"));

            var name = "starting_InitAuth";
            var param = new Dictionary<string, object>();
            param.Add("isNewUser", _isNewUser);
            param.Add("isForce", force);
            if (App.Analytics != null)
                App.Analytics.DebugEvent(name, param);

            if(App.Analytics != null)
                App.Analytics.ForceSend();

            _auth = new UniversalAuthController(App.BackendServer,  Settings.Inst, App.Http);

            // The universal controller is kept only when it is active and force is not set.
            if(!_auth.IsActive  || force)
            {   
                // Returns before clearing force, so it stays set on this path.
                if(withoutGoogle)
                {
                    _auth = new SimpleAuthController(App.BackendServer, Settings.Inst, App.Http); 
                    return;
                }

                force = false;

                name = "starting_new_GOOGLE_AUTH";
                if (App.Analytics != null)
                    App.Analytics.DebugEvent(name);

                if(App.Analytics != null)
                    App.Analytics.ForceSend();

                _auth = new GoogleAuthController(App.BackendServer,  Settings.Inst, App.Http); 
            }
        }
    }
}
