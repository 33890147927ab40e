/*
 * Logs in with a username and password packed into one "user:password" token, posting them to
 * api/auth/login and saving the reply through the base class. CheckExist makes no request and only
 * reports whether an access token is held.
 */
using System;
using Warship.Models.IO;
using Common.Client.Serializers;
using Common.Models.Data;

namespace Common.Client.Controllers
{
    public class SimpleAuthController : AuthController
    {
        public SimpleAuthController(string domain, ICache cache, IHttpConnection connection)
            : base(domain, cache, connection)
        {
            loginUrl = domain + "api/auth/login";
        }

        public override void Login(string loginToken, Action<object> onLogin = null)
        {
            // Splits on every colon, so "u:p" gives username "u" and password "p", while "u:a:b"
            // keeps only "a" as the password; a token with no colon throws before any request is
            // sent.
            var tokensBlocks = loginToken.Split(':');

            var request = new LoginRequest
            {
                username = tokensBlocks[0],
                password = tokensBlocks[1]
            };

            _connection.SendPost(loginUrl, Json.Serialize(request),
                data =>
                {
                    var player = SaveAuthResponse(data);
                    if (onLogin != null)
                    {
                        onLogin(player.player);
                    }

                    InvokeLogin();
                }, InvokeFail);
        }

        public override void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null)
        {
            if (onCheck != null)
            {
                // Reflects only the in-memory access token, so it is false until a Login reply has
                // been saved.
                onCheck(IsActive);
            }
        }
    }
}
