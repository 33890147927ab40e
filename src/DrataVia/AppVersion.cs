namespace DrataVia
{
	/// <summary>
	/// The app's version string read as "major.minor.revnum" (e.g. "1.4.213"): revnum, the number
	/// after the last dot, is the build revision that the server's "current" answer and the room
	/// filter compare.
	/// </summary>
	public class AppVersion
	{
		public readonly int revnum;

		private AppVersion(int revnum)
		{
			this.revnum = revnum;
		}

		public static AppVersion FromString(string version)
		{
			return new AppVersion(int.Parse(version.Substring(version.LastIndexOf('.') + 1)));
		}
	}
}
