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
		public NetworkRateController(ITickable tickable)
		{
		}
	}
}
