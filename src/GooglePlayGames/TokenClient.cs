using System;
namespace GooglePlayGames
{
	/// <summary>
	/// GetIdToken delivers its token through the callback instead of returning it, unlike
	/// GetAccessToken and GetEmail.
	/// </summary>
	internal interface TokenClient
	{
		/// <summary>
		/// <para>Gets a valid, non-expired OAuth 2.0 access token. </para>
		/// </summary>
		string GetAccessToken();

		/// <summary>
		/// <para>Gets a valid, non-expired OpenID ID Token and passes it to the callback. </para>
		/// </summary>
		void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);

		/// <summary>
		/// <para>Gets the email address requested by the client.</para>
		/// </summary>
		string GetEmail();

		/// <summary>
		/// <para>Sets the rationale, the reason for the account permissions being requested. </para>
		/// </summary>
		void SetRationale(string rationale);
	}
}
