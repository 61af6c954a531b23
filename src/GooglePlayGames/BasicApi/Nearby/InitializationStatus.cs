namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// <para>Status values for the initialization of the nearby connection client.</para>
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Success is 0; any other value means initialization did not succeed.
        /// </summary>
        Success = 0,
        VersionUpdateRequired,
        InternalError
    }
}
