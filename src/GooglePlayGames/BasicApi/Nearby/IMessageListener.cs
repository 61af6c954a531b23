namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// <para>Event receiver interface for nearby message sharing.</para>
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// isReliableMessage tells whether the data arrived as a reliable message.
        /// </summary>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
        
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
