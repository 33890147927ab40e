using Common.Models.Command;
using Common.Models.Data;
using Common.Models.Results;
using System;

namespace Common.Client.Controllers
{
    public interface IAuthController
    {
        event Action OnLogin;
        /// <summary>
        /// OnFail carries a message string, while OnLogin carries nothing.
        /// </summary>
        event Action<string> OnFail;

        /// <summary>
        /// Снять данные с таблицы "user" игрока, по логину
        /// </summary>
        void Login(string loginToken, Action<object> onLogin);

        /// <summary>
        /// Проверяет используется ли эта учетная запись
        /// </summary>
        void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null);
        /// <summary>
        /// HeaderKey and HeaderValue form one header pair, matching the header arguments of
        /// IHttpConnection.
        /// </summary>
        string HeaderKey { get; }

        string HeaderValue { get; }

        bool IsActive { get; }

        string AccessToken { get; }

        string RefreshToken { get; }

        /// <summary>
        /// onConnect is optional. When given, it receives the player data.
        /// </summary>
        void ConnectGuest(string loginToken, bool replace, string accessToken, Models.Data.IPlayerData playerData, Action<Models.Data.IPlayerData> onConnect = null);
    }
}
