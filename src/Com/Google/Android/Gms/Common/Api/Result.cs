namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// <para>Provides access to the result from an API call.</para>
	/// </summary>
	public interface Result
	{
		/// <summary>
		/// <para>Returns the status of the call to the server. </para>
		/// </summary>
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
