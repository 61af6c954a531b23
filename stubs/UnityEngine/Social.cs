// Stand-in for the sign-in service behind Unity's Social API (UnityEngine.Social and
// UnityEngine.SocialPlatforms): a local player signs in, answering on the next frame; achievements
// reported are kept and logged.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalPlayer : ILocalUser
        {
            public string id { get { return "local-player"; } }
            public string userName { get { return "Local Player"; } }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Scene.NextFrame(() =>
                {
                    authenticated = true;
                    Debug.Log("Social: sign-in of " + userName);
                    callback(authenticated);
                });
            }
        }

        static readonly LocalPlayer _player = new LocalPlayer();

        /// <summary>For a test's own call: the next achievement reports fail, as on a network error.</summary>
        public static bool ReportFails;

        /// <summary>Achievement id and progress, in the order they were reported.</summary>
        public static readonly List<KeyValuePair<string, double>> Reported = new List<KeyValuePair<string, double>>();

        public static ILocalUser localUser { get { return _player; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: achievement " + achievementID + " at " + progress + (ReportFails ? " failed" : ""));
            if (!ReportFails) Reported.Add(new KeyValuePair<string, double>(achievementID, progress));
            if (callback != null) callback(!ReportFails);
        }

        public static void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }

        internal static void SignOut() { _player.authenticated = false; Reported.Clear(); ReportFails = false; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>Stand-in for the ad service: the rewarded video is always ready and reports a
    /// finished video on the next frame.</summary>
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return placementId == "rewardedVideo"; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement: showing " + placementId);
            Scene.NextFrame(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
            });
        }
    }
}

namespace UnityEngine.UI { }
namespace UnityEngine.Audio { }
