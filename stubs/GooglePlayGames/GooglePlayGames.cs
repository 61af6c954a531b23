// Stand-in for the Google Play Games plug-in: its start-up calls are logged; sign-in goes through
// UnityEngine.Social. The other types are only named by the plug-in fragments in src/.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGamesPlatform: initialized");
        }

        /// <summary>
        /// Only logs and returns one shared instance; the plug-in's Activate also makes the
        /// platform UnityEngine.Social's active one, which this stub leaves unchanged.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform: activated");
            return _instance ?? (_instance = new PlayGamesPlatform());
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.SavedGame { }

namespace GooglePlayGames.Native.PInvoke
{
    public sealed class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}

namespace DG.Tweening { }
