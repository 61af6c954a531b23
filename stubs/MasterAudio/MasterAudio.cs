// Stand-in for the MasterAudio plug-in (DarkTonic.MasterAudio), an audio device: nothing is heard.
// It logs the sounds played and keeps and logs the buses' and playlists' mute states.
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

    [AttributeUsage(AttributeTargets.Field)]
    public class SoundGroupAttribute : PropertyAttribute { }

    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio _instance;

        public List<GroupBus> groupBuses = new List<GroupBus>();

        void Awake() { _instance = this; }

        public static List<GroupBus> GroupBuses { get { return _instance != null ? _instance.groupBuses : new List<GroupBus>(); } }

        /// <summary>
        /// Only logs, where the plug-in plays a variation of the named sound group and returns a
        /// PlaySoundResult.
        /// </summary>
        public static void PlaySound(string sType)
        {
            Debug.Log("MasterAudio: play " + sType);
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

        public PlaylistStates PlaylistState { get; private set; }
        public bool isMuted;

        void Awake() { PlaylistState = PlaylistStates.Stopped; }

        /// <summary>
        /// Marks the playlist as playing with no clip, where the plug-in starts its next song.
        /// </summary>
        public void PlayNextSong() { PlaylistState = PlaylistStates.Playing; Debug.Log("MasterAudio: playlist " + name + " plays"); }
        public void MutePlaylist() { isMuted = true; Debug.Log("MasterAudio: playlist " + name + " muted"); }
        public void UnmutePlaylist() { isMuted = false; Debug.Log("MasterAudio: playlist " + name + " unmuted"); }
    }
}
