namespace GooglePlayGames
{
	/// <summary>
	/// <para>Interface encapsulating some methods only supported by NativeClient.</para>
	/// </summary>
	internal interface IClientImpl
	{
		/// <summary>
		/// <para>Fetches the platform configuration containing the methods to configure game services.</para>
		/// </summary>
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

		/// <summary>
		/// <para>Fetches the wrapper around the platform token client.</para>
		/// </summary>
		TokenClient CreateTokenClient(bool reset);
	}
}
