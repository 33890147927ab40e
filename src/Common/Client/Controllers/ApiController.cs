/*
 * Wraps the client's HTTP calls to the game backend: static data, the player's state, action and
 * command posts, profiles, leaderboards, servers, status and battle service tokens. Each method
 * sends through IHttpConnection, deserializes the reply in the success callback and hands it to
 * the caller's callback. Authenticated calls add the header from IAuthController. Results also
 * feed three shared events: OnGet for completed loads, OnSync for transaction results and OnError
 * for every failure passed to CallError.
 */
using System;
using System.Collections.Generic;
using Common.Client.Data;
using Common.Client.IO;
using Common.Client.Serializers;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Top;
using Newtonsoft.Json.Linq;
using Warship.Models.Data;
using Warship.Models.IO;

namespace Common.Client.Controllers
{
    public class ApiController
    {
        private readonly string _domain;
        private readonly string _playerUrl;
        private readonly string _actionsUrl;
        private readonly string _commandUrl;
        private readonly string _serviceTokenUrl;

        private readonly IHttpConnection _connection;
        private readonly IAuthController _auth;

        public event Action<string> OnGet = a => { };
        public event Action<TransactionResult> OnSync = a => { };
        public event Action<string> OnError = a => { };

        public ApiController(
            string domain,
            IHttpConnection connection,
            IAuthController auth
        ) {
            _domain = domain;
            _connection = connection;
            _auth = auth;

            // URLs are built by plain concatenation, so domain must end with the path separator; a
            // domain of x/ gives x/api/player.
            _playerUrl = _domain + "api/player";
            _actionsUrl = _domain + "api/player/actions";
            _commandUrl = _domain + "api/player/command";

            _serviceTokenUrl = _domain + "api/auth/battle";
        }

        public void GetData(string collectionName, Action<JContainer> onLoad)
        {
            var path = _domain + "api/" + collectionName;
            // Sent without the auth header. onLoad gets null if the reply does not deserialize to
            // a JContainer, and it runs before OnGet.
            _connection.SendGet(path, data =>
            {
                onLoad.Invoke(data.Deserialize() as JContainer);
                OnGet.Invoke(path);
            }, CallError);
        }

        public void LoadAll(ICache cache, Action<int> onStart, Action<string, JContainer> onLoad, Action onEnd, Action<string> onError)
        {
            // Progress messages from the loader go to OnGet. Each error goes to OnError first and
            // then to onError when one is given.
            var dataLoader = new DataLoader(_connection, _domain, cache, CallGet, err =>
            {
                CallError(err);
                onError?.Invoke(err);
            });

            dataLoader.UpdateAll(onStart, onLoad, onEnd);
        }

        public void GetPlayer(string path, Action<JObject> onLoad)
        {
            // path is not part of the request; it is only the text passed to OnGet after onLoad
            // has run.
            _connection.SendGet(_playerUrl, _auth.HeaderKey, _auth.HeaderValue, data =>
            {
                onLoad.Invoke(data.Deserialize() as JObject);
                CallGet(path);
            }, CallError);
        }

        public void PostActions(List<ActionRequest> actions, Action<int> onSync = null, Action onFailed = null)
        {
            // With nothing to send, no request is made: OnSync gets false cast to
            // TransactionResult, and onSync gets 0.
            if (actions == null || actions.Count == 0)
            {
                OnSync.Invoke((TransactionResult)false);
                if (onSync != null)
                    onSync(0);

                return;
            }

            var request = Json.Serialize(actions);
            _connection.SendPost(_actionsUrl, request, _auth.HeaderKey, _auth.HeaderValue, (successData) =>
            {
                // An empty reply counts as a failure: onFailed runs, and none of OnSync, onSync or
                // OnError is raised.
                if (string.IsNullOrEmpty(successData))
                {
                    onFailed?.Invoke();
                    return;
                }

                var result = successData.Deserialize<TransactionResult>();
                OnSync.Invoke(result);
                // On success, onSync gets the number of actions sent, for example 3 for a list of
                // three.
                if (onSync != null)
                    onSync(actions.Count);
            }, (error) =>
            {
                // onFailed runs before the error reaches OnError.
                onFailed?.Invoke();
                CallError(error);
            });
        }

        public void PostCommand(CommandRequest command, Action<TransactionResult> onResult = null, Action<string> onError = null)
        {
            var request = Json.Serialize(command);
            _connection.SendPost(_commandUrl, request, _auth.HeaderKey, _auth.HeaderValue, (successData) =>
            {
                // Unlike PostActions, an empty reply is not checked before it is deserialized; the
                // caller's onResult runs before the shared OnSync.
                var result = successData.Deserialize<TransactionResult>();
                onResult?.Invoke(result);
                OnSync.Invoke(result);
            }, CallError(onError));
        }

        public void ViewProfile(string profileToken, Action<ProfileResponse> onLoadProfile)
        {
            // Authorizes with the profile token as a Bearer value instead of the player's own
            // header value, under the same header key.
            _connection.SendGet(_domain + "api/profile", _auth.HeaderKey, "Bearer " + profileToken, data =>
            {
                var playerProfile = data.Deserialize<ProfileResponse>();
                onLoadProfile(playerProfile);
            }, CallError);
        }

        public void GetTop(string topKind, Action<TopState> onLoadTop, Action<string> onError = null)
        {
            _connection.SendGet(_domain + "api/top/" + topKind, _auth.HeaderKey, _auth.HeaderValue, data =>
            {
                var state = data.Deserialize<TopState>();
                onLoadTop(state);
            }, error => {
                onError?.Invoke(error);
                CallError(error);
            });
        }

        public void GetServers(Action<List<ServerData>> onGetServers, Action<string> onError = null)
        {
            _connection.SendGet(_domain + "api/servers", _auth.HeaderKey, _auth.HeaderValue, raw =>
            {
                var jsons = raw.Deserialize() as JObject;
                // The _id property is removed so that each remaining property maps to a ServerData
                // keyed by its name; only the values are returned, in the dictionary's enumeration
                // order.
                jsons.Remove("_id");
                var servers = Serializers.Json.ToObject<Dictionary<string, ServerData>>(jsons);
                onGetServers(new List<ServerData>(servers.Values));
            }, error => {
                onError?.Invoke(error);
                CallError(error);
            });
        }

        public void GetStatus(Action<StatusResponse> onLoad, Action<string> onError = null)
        {
            // The status check sends no auth header and uses a path outside api/.
            _connection.SendGet(_domain + "status", raw =>
            {
                var status = raw.Deserialize<StatusResponse>();
                onLoad(status);
            }, error => {
                onError?.Invoke(error);
                CallError(error);
            });
        }

        public void GetServiceTokens(Action<ServiceTokenResponse> onLoad, Action<string> onError = null)
        {
            _connection.SendGet(_serviceTokenUrl, _auth.HeaderKey, _auth.HeaderValue, data =>
            {
                // An empty reply reports the same message to OnError and then to onError, and
                // onLoad is not called; on success, OnGet fires after onLoad.
                if (string.IsNullOrEmpty(data))
                {
                    CallError("NerviceTokens:No data");
                    onError?.Invoke("NerviceTokens:No data");
                    return;
                }

                var result = data.Deserialize<ServiceTokenResponse>();
                onLoad(result);
                CallGet("Service tokens");
            }, CallError(onError));
        }

        /// <summary>
        /// Wraps a caller's error callback so it runs first and OnError runs second; PostCommand
        /// and GetServiceTokens pass their connection failures through it.
        /// </summary>
        private Action<string> CallError(Action<string> onError)
        {
            return msg =>
            {
                onError?.Invoke(msg);

                OnError(msg);
            };
        }

        public void CallError(string errorMessage)
        {
            OnError(errorMessage);
        }

        private void CallGet(string message)
        {
            OnGet(message);
        }
    }
}
