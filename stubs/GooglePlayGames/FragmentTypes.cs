// Stand-in for the Google Play Games plugin: the types the plugin fragments in src/GooglePlayGames and src/Com name; nothing calls them.
namespace GooglePlayGames
{
	public interface TokenClient { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus { }

	public enum CommonStatusCodes { }

	public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
