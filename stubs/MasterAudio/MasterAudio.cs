// Stand-in for the MasterAudio plug-in (DarkTonic.MasterAudio), an audio device: nothing is heard.
// It keeps and logs what it is told: the sounds played, the buses' and playlists' mute states.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    [Serializable]
    public class GroupBus
    {
        public string busName;
        public bool isMuted;
    }

    public class PlaySoundResult
    {
        public bool SoundPlayed;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SoundGroupAttribute : PropertyAttribute { }

    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio _instance;

        public List<GroupBus> groupBuses = new List<GroupBus>();

        /// <summary>The sound groups played, in order.</summary>
        public static readonly List<string> Played = new List<string>();

        void Awake() { _instance = this; }

        public static List<GroupBus> GroupBuses { get { return _instance != null ? _instance.groupBuses : new List<GroupBus>(); } }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0,
            string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            Debug.Log("MasterAudio: play " + sType);
            Played.Add(sType);
            return new PlaySoundResult { SoundPlayed = true };
        }

        public static void MuteBus(string busName) { SetMuted(busName, true); }
        public static void UnmuteBus(string busName) { SetMuted(busName, false); }

        static void SetMuted(string busName, bool muted)
        {
            var bus = GroupBuses.Find(b => b.busName == busName);
            if (bus == null) return;
            bus.isMuted = muted;
            Debug.Log("MasterAudio: bus " + busName + (muted ? " muted" : " unmuted"));
        }
    }

    public class PlaylistController : MonoBehaviour
    {
        public enum PlaylistStates { NotInScene = 0, Stopped = 1, Playing = 2, Paused = 3, Crossfading = 4 }

        public static readonly List<PlaylistController> Instances = new List<PlaylistController>();

        public PlaylistStates PlaylistState { get; private set; }
        public bool isMuted;

        void Awake() { PlaylistState = PlaylistStates.Stopped; Instances.Add(this); }
        void OnDestroy() { Instances.Remove(this); }

        public void PlayNextSong() { PlaylistState = PlaylistStates.Playing; Debug.Log("MasterAudio: playlist " + name + " plays"); }
        public void MutePlaylist() { isMuted = true; Debug.Log("MasterAudio: playlist " + name + " muted"); }
        public void UnmutePlaylist() { isMuted = false; Debug.Log("MasterAudio: playlist " + name + " unmuted"); }
    }
}
