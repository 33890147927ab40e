// Stand-in for the Google Play Games plugin: the client configuration, whose requests the sign-in stand-in does not need.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder RequestEmail()
			{
				return this;
			}

			public Builder RequestIdToken()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
