/*
 * Declares an empty static RewardHelper class in the data namespace.
 */
namespace Common.Client.Data
{
	public static class RewardHelper
	{
	}
}
