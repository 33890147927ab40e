/*
 * Signs the player in at startup and finishes only when _auth raises OnLogin. Login picks the path
 * from settings: Google auth goes through SocialAuth, and otherwise SetUser gets an empty string.
 * SocialAuth returns early for a UniversalAuthController (empty user) and for
 * App.Backend.withoutGoogle (the device ID plus a fixed suffix). Otherwise it runs Google sign-in
 * and passes the ID token to SetUser. The _auth handlers are subscribed in the constructor and
 * remove themselves on first call, so each runs at most once per instance.
 */
using Common;
using Common.Client.Controllers;
using Common.Client.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace DrataVia {
	public class AuthUserCommand : Command {
		private int loops;
		private int googleFails;

		private readonly PlayerData _playerData;
		private readonly IAuthController _auth;

		public AuthUserCommand(PlayerData playerData, IAuthController auth) {
			_playerData = playerData;
			_auth = auth;
			_auth.OnFail += Auth_OnFail;
			_auth.OnLogin += Auth_OnLogin;
		}

		public override void DoCommand() {
			Debug.LogFormat("Backend: AUTH ...");

			loops = 0;
			Login();
		}
		
		/// <summary>
		/// Disables the login form and unsubscribes first, then joins its fields as login:password
		/// for SetUser.
		/// </summary>
		private void Login_OnLogin() {
			App.UI.Login.OnLogin -= Login_OnLogin;
			App.UI.Login.Disable();

			var authData = string.Format("{0}:{1}", App.UI.Login.Login, App.UI.Login.Password);
			if (string.IsNullOrEmpty(authData)) {
				Debug.LogError($"Error Empty authData");
			}

			Debug.LogFormat("Backend: Dev Auth");
			_playerData.SetUser(authData);
		}

		private void Login() {
			if (Settings.Inst.IsGoogleAuth.Bool) {
				Debug.Log("########### SOCIAL");
				SocialAuth(Login);
			} else {
				Debug.Log("########### NOSOCIAL");
				_playerData.SetUser(string.Empty);
			}
		}

		private void SocialAuth(System.Action onFailure = null) {
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
				.RequestEmail()
				.RequestIdToken()
				.Build();

			GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
			GooglePlayGames.PlayGamesPlatform.Activate();

			Debug.LogFormat("Backend: Requesting Google Auth...");

			var eventName = "starting_AuthUserCommand_Google";
			App.Analytics?.DebugEvent(eventName, "loops", loops.ToString());
			App.Analytics?.ForceSend();
			loops++;

			if (_auth is UniversalAuthController) {
				Debug.LogError("UNIVERSAL");
				App.Analytics?.DebugEvent("starting_LoginByRefresh");
				App.Analytics?.ForceSend();
				_playerData.SetUser(string.Empty);
				return;
			}

			if (App.Backend.withoutGoogle) {
				Debug.LogError("DEVICE ID");
				_playerData.SetUser(App.DeviceID + ":password");
				App.Analytics?.DebugEvent("starting_LoginByDeviceID");
				App.Analytics?.ForceSend();
				return;
			}

			// A failed Google sign-in is tried once more, then goes to the device-ID path through
			// LoginByDeviceId.
			Social.localUser.Authenticate((success, error) => {
				if (!success) {
					Debug.LogError("########### Backend: Google Auth Failed : " + error);
					eventName = "starting_AuthUserCommand_GoogleAuthFailed";
					App.Analytics?.DebugEvent(eventName, "error", error);
					App.Analytics?.ForceSend();
					// DoCommand does not reset googleFails, so the count carries across runs of
					// the same instance.
					googleFails++;

					if (googleFails == 1 && onFailure != null) {
						onFailure();
					} else {
						LoginByDeviceId();
					}
				} else {
					var idToken = GooglePlayGames.PlayGamesPlatform.Instance.GetIdToken();
					Debug.LogFormat("Backend: Google Auth OK");
					_playerData.SetUser(idToken);

					eventName = "play_games_accept";
					App.Analytics?.Event(eventName);

					eventName = "starting_AuthUserCommand_GoogleAuthSuccess";
					App.Analytics?.DebugEvent(eventName);

					App.Analytics?.ForceSend();
				}
			});
		}

		private void LoginByDeviceId() {
			Debug.LogError("DEVICE LOGIN OK");
			App.Analytics?.DebugEvent("starting_SwitchToDeviceLogin");
			App.Analytics?.ForceSend();
			// The flag is set before Initialize, so any later SocialAuth call takes the device-ID
			// branch.
			App.Backend.withoutGoogle = true;
			App.Backend.Initialize();
		}
		
		/// <summary>
		/// Logs the failure and removes itself. A message starting with "401" gets a password hint
		/// prefix. The command is not finished here.
		/// </summary>
		private void Auth_OnFail(string obj) {
			Debug.LogWarning("AAAAAAAAAAAAAAAAAAA  <color=red>" + " LOGIN FAIL " + "</color>" + obj);
			_auth.OnFail -= Auth_OnFail;
			var msg = obj;
			if (obj.StartsWith("401")) {
				msg = "Maybe wrong password: " + obj;
			}

			Debug.LogError("Backend: Auth Failed " + msg);
		}

		private void Auth_OnLogin() {
			_auth.OnLogin -= Auth_OnLogin;
			OnDoneCommand();
		}
	}
}
