namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// <para>Visibility of events when fetching.</para>
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Hidden is 1 and Revealed is 2, so 0 names no member.
        /// </summary>
        Hidden = 1,
        Revealed
    }
}
