// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms (the sign-in stand-in sets Social.Active).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// With no platform set, sign-in always fails, as on a device without one.
		class NoUser : ILocalUser
		{
			public string id => "";
			public string userName => "";
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
			public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "No social platform"); }
		}

		static readonly ILocalUser noUser = new NoUser();

		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active != null ? Active.localUser : noUser;
	}
}
