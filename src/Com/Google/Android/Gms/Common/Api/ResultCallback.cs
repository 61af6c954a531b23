using Com.Google.Android.Gms.Common.Api;
namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// <para>Callback returning results from an API call.</para>
	/// </summary>
	public interface ResultCallback<R>
		where R : Result
	{
		/// <summary>
		/// Receives the finished call's result. R is constrained to Result, so getStatus is always
		/// available.
		/// </summary>
		void onResult(R result);
	}
}
