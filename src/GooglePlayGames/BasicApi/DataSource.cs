/*
 * Chooses between reading from cache or network and reading from the network only.
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}
