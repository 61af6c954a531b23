namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// <para>Indicates where to load data from. </para>
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// ReadCacheOrNetwork is 0, and so is the default value even though it is declared second.
        /// </summary>
        ReadNetworkOnly = 1,
        
        ReadCacheOrNetwork = 0,
    }
}
