/*
 * Platform-specific client hooks. They fetch player stats through a native API client pointer with
 * a status callback, build a platform configuration from the client configuration, create a token
 * client and set the gravity used for popups.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using System;
using UnityEngine;


namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        void GetPlayerStats(
                    IntPtr apiClientPtr,
                    Action<CommonStatusCodes, PlayerStats> callback);

        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
