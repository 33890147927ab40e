/*
 * A behaviour whose Handle does nothing.
 */
using Common;

namespace DrataVia
{
	public class DummyDisconnect : IBehaviour
	{
		#region IBehaviour implementation

		public void Handle()
		{
		}

		#endregion
	}
}
