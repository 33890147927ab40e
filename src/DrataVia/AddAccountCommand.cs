/*
 * Links a Google Play Games account to the current player. SocialAuth configures and activates the
 * platform, asking for email and an ID token, then signs in. On success CheckToken asks
 * _googleAuth whether the token's account exists and, if it does, calls ConnectGuest with
 * _lastAuth's access token and the player data. The command finishes when sign-in fails or when
 * the connect callback returns. loops counts sign-in attempts for analytics.
 */
using System.Collections.Generic;
using Common;
using Common.Client.Controllers;
using Common.Client.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace DrataVia {
	public class AddAccountCommand : Command {
		private int loops;
		
		private readonly PlayerData _playerData;
		private readonly IAuthController _googleAuth;
		private readonly IAuthController _lastAuth;

		public AddAccountCommand(PlayerData playerData, IAuthController googleAuth, IAuthController lastAuth) {
			_playerData = playerData;
			_googleAuth = googleAuth;
			_lastAuth = lastAuth;
		}
		
		public override void DoCommand() {
			Debug.LogFormat("Backend: AUTH ...");

			loops = 0;
			Login();
		}
		
		private void Login() {
			// A failed Google sign-in ends the command; the player can ask to link again.
			SocialAuth();
		}
		
		private void SocialAuth(System.Action onFailure = null) {
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
				.RequestEmail()
				.RequestIdToken()
				.Build();

			GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
			GooglePlayGames.PlayGamesPlatform.Activate();

			Debug.LogFormat("Backend: Requesting Google Auth...");
			var eventName = "reInitialize_SocialAuth_GoogleLogin";
			App.Analytics.DebugEvent(eventName, new Dictionary<string, object> { { "loops", loops } });
			App.Analytics.ForceSend();
			// The counter is incremented after the event is sent, so the first attempt is logged
			// as 0.
			loops++;
			Social.localUser.Authenticate(success => {
				if (!success) {
					Debug.LogErrorFormat("Backend: Google Auth Failed");
					onFailure?.Invoke();
					eventName = "reInitialize_SocialAuth_GoogleLoginFailed";
					App.Analytics?.DebugEvent(eventName);
					App.Analytics?.ForceSend();
					OnDoneCommand();
				} else if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
					eventName = "reInitialize_play_games_accept_IsAuth";
					App.Analytics?.DebugEvent(eventName);
					App.Analytics?.ForceSend();
					string accessToken = GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken();
					CheckToken(accessToken);
				}
			});
		}

		private void CheckToken(string token) {
			var eventName = "starting_CheckToken";
			App.Analytics.Event(eventName, new Dictionary<string, object>());
			App.Analytics.ForceSend();
			Debug.Log($"ggg {_googleAuth.GetType()}");
			// Only a true result leads to ConnectGuest. The connect callback ignores its argument
			// and any completion ends the command.
			_googleAuth.CheckExist(token, result => {
				if (result) {
					_googleAuth.ConnectGuest(token, false, _lastAuth.AccessToken, _playerData, _ => OnDoneCommand());
				}
			}, err => {
				Debug.LogError("CheckToken ERROR " + err);
				App.Analytics.DebugEvent("reInitialize_AddAccountCommand_CheckToken_Failed", "error", err);
			});
		}
	}
}
