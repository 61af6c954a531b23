namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// <para>Event receiver callback interface for endpoint discovery.</para>
    /// </summary>
    public interface IDiscoveryListener
    {
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// A lost endpoint is reported by its id only, not by its full details.
        /// </summary>
        void OnEndpointLost(string lostEndpointId);
    }
}
