namespace DrataVia
{
	/// <summary>
	/// Network rate control on the app's ticker (App.NetworkController); nothing reads it yet.
	/// </summary>
	public interface INetworkRateController
	{
	}

	public class NetworkRateController : INetworkRateController
	{
		readonly ITickable _tickable;

		public NetworkRateController(ITickable tickable)
		{
			_tickable = tickable;
		}
	}
}
