/*
 * Keeps a guest session alive through the refresh token stored in the cache. Login posts that
 * token to the refresh URL when one is cached, and otherwise registers a new guest. Either way
 * SaveAuthResponse writes the new refresh token and expiry back to the cache for the next run, and
 * IsActive decides from those cache entries rather than from the in-memory access token.
 */
using System;
using Warship.Models.IO;
using Common.Client.Serializers;
using Common.Models.Data;

namespace Common.Client.Controllers
{
    public class UniversalAuthController: AuthController
    {
        private readonly string _registerUrl;

        public UniversalAuthController(string domain, ICache cache, IHttpConnection connect)
            : base(domain, cache, connect)
        {
            loginUrl = domain + "api/auth/token";
            _registerUrl = domain + "api/auth/register_guest";
        }

        /// <summary>
        /// True only when the cached refresh token is non-empty and the cached expiry text parses
        /// to a time still in the future; after Clear both entries are empty, so it returns false.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                var refreshToken = _cache.Get(LoginTokenCacheKey);
                if (String.IsNullOrEmpty(refreshToken))
                {
                    return false;
                }

                var tokenEnd = _cache.Get(LoginTokenLifetimeCacheKey);
                if (String.IsNullOrEmpty(tokenEnd))
                {
                    return false;
                }

                DateTime endTime;
                if (DateTime.TryParse(tokenEnd, out endTime))
                {
                    // Compared in UTC, matching the UTC time SaveAuthResponse stores; that time
                    // already has a 600-second margin, so the session counts as expired ten
                    // minutes before the server lifetime ends.
                    var now = DateTime.Now.ToUniversalTime();
                    return now < endTime;
                }

                return false;
            }
        }

        /// <summary>
        /// The token argument is not used; the choice depends only on whether a refresh token is
        /// cached.
        /// </summary>
        public override void Login(string googoleToken, Action<object> onLogin)
        {
            var refreshToken = _cache.Get(LoginTokenCacheKey);
            if (!String.IsNullOrEmpty(refreshToken))
            {
                LoginByToken(refreshToken, onLogin);
            }
            else
            {
                Register(onLogin);
            }
        }

        public override void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null)
        {
            if (onCheck != null)
            {
                onCheck(IsActive);
            }
        }

        private void LoginByToken(string refreshToken, Action<object> onLogin)
        {
            var request = new RefreshTokenRequest
            {
                refresh_token = refreshToken
            };

            _connection.SendPost(refreshUrl, Json.Serialize(request),
                raw =>
                {
                    var player = SaveAuthResponse(raw);
                    if (onLogin != null)
                    {
                        onLogin(player.player);
                    }

                    InvokeLogin();
                }, InvokeFail);
        }

        private void Register(Action<object> onLogin)
        {
            // Posts an empty body, so the reply alone defines the new guest's tokens and player.
            _connection.SendPost(_registerUrl, String.Empty,
                raw =>
                {
                    var player = SaveAuthResponse(raw);
                    if (onLogin != null)
                    {
                        onLogin(player.player);
                    }

                    InvokeLogin();
                }, InvokeFail);

        }
    }
}
