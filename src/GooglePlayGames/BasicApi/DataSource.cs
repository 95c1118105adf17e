/*
 * Enum choosing whether data may come from cache or only from the network.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
