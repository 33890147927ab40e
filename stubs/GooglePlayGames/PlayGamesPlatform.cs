// Stand-in for the Google Play Games plugin: PlayGamesPlatform signs in one local player on this device, with no Google service behind it.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>Stand-in only: the Google account on this device; the id token is made from it.</summary>
		public static string AccountName = "player";

		/// <summary>Stand-in only: when true, sign-in fails (Authenticate answers false), as on a phone with no account.</summary>
		public static bool FailSignIn;

		static PlayGamesPlatform instance;

		readonly PlayGamesLocalUser user;
		string account;

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		/// <summary>Each initialisation starts signed out.</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public bool IsAuthenticated()
		{
			return account != null;
		}

		/// <summary>"id-token:" and the account name, so one account always gives the same token; null when signed out.</summary>
		public string GetIdToken()
		{
			return account == null ? null : "id-token:" + account;
		}

		public void SignOut()
		{
			account = null;
		}

		class PlayGamesLocalUser : ILocalUser
		{
			readonly PlayGamesPlatform platform;

			public PlayGamesLocalUser(PlayGamesPlatform platform)
			{
				this.platform = platform;
			}

			public void Authenticate(Action<bool> callback)
			{
				Authenticate((success, error) => callback?.Invoke(success));
			}

			/// <summary>Answers at once.</summary>
			public void Authenticate(Action<bool, string> callback)
			{
				if (FailSignIn)
				{
					callback?.Invoke(false, "Sign-in failed");
					return;
				}
				platform.account = AccountName;
				callback?.Invoke(true, null);
			}
		}
	}
}
