/*
 * Signs in with a Google token and links or checks guest accounts against the server. Login
 * exchanges the token for session tokens, CheckExist asks whether an account exists for the token,
 * and ConnectGuest joins a guest access token with the external token. Each call first sends a
 * debug analytics event that records only whether each token is non-empty, then posts a JSON
 * request. Login and ConnectGuest pass their replies through SaveAuthResponse and finish with
 * InvokeLogin, and transport errors go to InvokeFail.
 */
using System;
using Warship.Models.IO;
using Common.Client.Serializers;
using Common.Models.Data;
using DrataVia;
using Common.Models.Results;

namespace Common.Client.Controllers
{
    public class GoogleAuthController : AuthController
    {
        private readonly string _checkExistUrl;
        private readonly string _connectGuestUrl;

        public GoogleAuthController(string domain, ICache cache, IHttpConnection connection)
            : base(domain, cache, connection)
        {
            loginUrl = domain + "api/auth/token";
            _checkExistUrl = domain + "api/auth/check_guest";
            _connectGuestUrl = domain + "api/auth/connect_guest";
        }

        public override void Login(string loginToken, Action<object> onLogin)
        {
            const string analyticsEvent = "starting_GoogleAuthController_Login";
            var eventAttr = new System.Collections.Generic.Dictionary<string, object>();
            // Only the presence of the token is logged, never its text.
            eventAttr.Add("token", !string.IsNullOrEmpty(loginToken));
            DrataVia.App.Analytics.DebugEvent(analyticsEvent, eventAttr);
            DrataVia.App.Analytics.ForceSend();

            var request = new GoogleTokenLoginRequest
            {
                token = loginToken
            };

            _connection.SendPost(loginUrl, Json.Serialize(request),
                data =>
                {
                    var player = SaveAuthResponse(data);

                    // A null response means SaveAuthResponse got no data; a response without a
                    // player is treated as a failed login as well, and no callback or OnLogin
                    // runs.
                    if (player == null || player.player == null)
                    {
                        InvokeFail("Can`t recieve player data" + player);
                        return;
                    }

                    if (onLogin != null)
                    {
                        // The caller's callback receives the player before OnLogin subscribers are
                        // raised by InvokeLogin.
                        onLogin(player.player);
                    }

                    InvokeLogin();
                }, InvokeFail);
        }

        public override void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null)
        {
            const string analyticsEvent = "starting_GoogleAuthController_CheckExist";
            var eventAttr = new System.Collections.Generic.Dictionary<string, object>();
            eventAttr.Add("token", !string.IsNullOrEmpty(loginToken));
            DrataVia.App.Analytics.DebugEvent(analyticsEvent, eventAttr);
            DrataVia.App.Analytics.ForceSend();

            var request = new GoogleTokenLoginRequest
            {
                token = loginToken
            };

            _connection.SendPost(_checkExistUrl, Json.Serialize(request),
                rawData =>
                {
                    // The reply's Success flag is the answer passed to onCheck; transport errors
                    // reach both onError and OnFail through CallError.
                    var result = Json.Deserialize<TransactionResult>(rawData);
                    if (onCheck != null)
                    {
                        onCheck(result.Success);
                    }
                }, CallError(onError));
        }

        public override void ConnectGuest(string loginToken, bool replace, string accessToken,
            IPlayerData playerData, Action<IPlayerData> onConnect = null)
        {
            string eventName = "starting_GoogleAuthController_ConnectGuest";
            var eventAttr = new System.Collections.Generic.Dictionary<string, object>();
            eventAttr.Add("access_token", !string.IsNullOrEmpty(accessToken));
            eventAttr.Add("extern_token", !string.IsNullOrEmpty(loginToken));
            eventAttr.Add("replace", replace);
            DrataVia.App.Analytics.DebugEvent(eventName, eventAttr);
            DrataVia.App.Analytics.ForceSend();

            // Sends the guest access token together with the external token; replace is passed
            // through to the server unchanged.
            var request = new ConnectRequest
            {
                access_token = accessToken,
                extern_token = loginToken,
                replace = replace
            };

            _connection.SendPost(_connectGuestUrl, Json.Serialize(request),
                rawData =>
                {
                    var player = SaveAuthResponse(rawData);

                    if (player == null || player.player == null)
                    {
                        InvokeFail("Can`t connect guest data" + player);
                        return;
                    }

                    // The returned player is applied to the given playerData before onConnect, so
                    // the callback sees the updated object; playerData must therefore not be null.
                    playerData.SetUser(player.player);
                    if (onConnect != null)
                    {
                        onConnect(playerData);
                    }

                    // Reuses the captured eventName variable for a second analytics event sent
                    // after a successful connect.
                    eventName = "play_games_accept";
                    App.Analytics?.Event(eventName, "guest", true.ToString());

                    InvokeLogin();
                }, InvokeFail);
        }
    }
}
