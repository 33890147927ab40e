/*
 * Tracks a login session for the client by reading access and refresh tokens out of server auth
 * replies. It keeps the access token in memory and writes the refresh token and its expiry to the
 * cache, where later runs can read them. Subclasses set loginUrl in their constructors and post
 * their own requests. In each reply callback they call SaveAuthResponse, then either pass the
 * player on and call InvokeLogin, or call InvokeFail. Both paths raise this class's events and
 * send a debug analytics event.
 */
using System;
using Warship.Models.IO;
using Common.Client.Serializers;
using Common.Models.Data;
using DrataVia;

namespace Common.Client.Controllers
{
    public abstract class AuthController : IAuthController
    {
        /// <summary>
        /// Cache keys for the stored refresh token and its expiry; UniversalAuthController reads
        /// both to decide whether a session can be resumed.
        /// </summary>
        public const string LoginTokenCacheKey = "login_token_cache";
        public const string LoginTokenLifetimeCacheKey = "login_token_lifetime_cache";

        /// <summary>
        /// Not readonly because each subclass constructor assigns it after the base constructor has
        /// run; the base sets only refreshUrl.
        /// </summary>
        protected string loginUrl;
        protected readonly string refreshUrl;

        protected readonly ICache _cache;
        protected readonly IHttpConnection _connection;
        protected DateTime accessEndTime;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action OnLogin = () => { };
        public event Action<string> OnFail = msg => { };

        public abstract void Login(string loginToken, Action<object> onLogin);
        public abstract void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null);

        protected AuthController(string domain, ICache cache, IHttpConnection connect)
        {
            refreshUrl = domain + "api/auth/refresh_token";
            _cache = cache;
            _connection = connect;
        }

        public string HeaderKey
        {
            get { return "Authorization"; }
        }

        public string HeaderValue
        {
            get { return "Bearer " + AccessToken; }
        }

        public virtual bool IsActive
        {
            // True as soon as SaveAuthResponse has stored a non-empty access token; accessEndTime
            // is not consulted here.
            get { return (!String.IsNullOrEmpty(AccessToken)); }
        }

        public string AccessToken
        {
            get; private set;
        }

        public string RefreshToken
        {
            get; private set;
        }

        public void Clear()
        {
            // Overwrites both cache entries with empty strings instead of removing them; IsActive
            // checks in subclasses treat empty as absent, while the in-memory AccessToken is left
            // as it is.
            _cache.Set(LoginTokenCacheKey, string.Empty);
            _cache.Set(LoginTokenLifetimeCacheKey, string.Empty);
        }

        public virtual void ConnectGuest(string loginToken, bool replace, string accessToken,
            IPlayerData playerData, Action<IPlayerData> onConnect = null)
        {
        }

        protected AuthResponse SaveAuthResponse(string data)
        {
            // Empty or null reply data raises OnFail and returns null, so callers must check for
            // null before using the response.
            if (String.IsNullOrEmpty(data))
            {
                InvokeFail("No response data");
                return null;
            }

            var response = Json.Deserialize<AuthResponse>(data);

            AccessToken = response.tokens.access_token;
            // The access end time is kept 60 seconds short of the server lifetime and is held in
            // UTC; for example, expires_in of 3600 gives an end 3540 seconds from now.
            accessEndTime = DateTime.Now.ToUniversalTime() +
                TimeSpan.FromSeconds(response.tokens.expires_in - 60);

            RefreshToken = response.tokens.refresh_token;
            _cache.Set(LoginTokenCacheKey, RefreshToken);

            // The refresh lifetime is shortened by 600 seconds, so refresh_expires_in of 86400
            // stores an end 85800 seconds from now. It is written as DateTime text that
            // UniversalAuthController.IsActive parses back with DateTime.TryParse.
            var refreshEnd = DateTime.Now.ToUniversalTime() +
                TimeSpan.FromSeconds(response.tokens.refresh_expires_in - 600);
            _cache.Set(LoginTokenLifetimeCacheKey, refreshEnd.ToString());

            return response;
        }

        protected void InvokeFail(string errorMessage)
        {                        
            // OnFail subscribers run before analytics; App.Analytics is null-checked, so the
            // failure path still works without analytics.
            OnFail(errorMessage);
            const string analyticsEvent = "starting_InvokeFail";
            var eventAttr = new System.Collections.Generic.Dictionary<string, object>();
            eventAttr.Add("errorMessage", errorMessage);
            App.Analytics?.DebugEvent(analyticsEvent, eventAttr);
            App.Analytics?.ForceSend();
        }

        protected void InvokeLogin()
        {
            OnLogin();
            const string analyticsEvent = "starting_InvokeLogin";
            App.Analytics?.DebugEvent(analyticsEvent);
            App.Analytics?.ForceSend();
        }

        /// <summary>
        /// Wraps an optional caller handler so that each error message reaches both that handler,
        /// when given, and the OnFail event.
        /// </summary>
        protected Action<string> CallError(Action<string> onError)
        {
            return msg =>
            {
                if (onError != null)
                {
                    onError(msg);
                }

                OnFail(msg);
            };
        }
    }
}
