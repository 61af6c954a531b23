/*
 * Keeps music and sound on/off settings in PlayerPrefs, both on by default, and applies them to
 * MasterAudio. Playlists are collected in Awake and the stored settings are applied in Start.
 * After that, each property setter writes and saves its value, then re-applies it through
 * Instance.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AudioSystem : MonoBehaviour
{
    private const string MusicEnabledKey = "MusicEnabled";
    private const string SoundsEnabledKey = "SoundsEnabled";
    
    private static AudioSystem _instance;
    private static AudioSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioSystem>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Optional; when unset, playlists are searched under this object instead.
    /// </summary>
    [SerializeField]
    private Transform _playlistsContainer;
    
    private PlaylistController[] _playlists;
    
    protected void Awake()
    {
        _instance = this;

        if (_playlistsContainer != null)
        {
            _playlists = _playlistsContainer.GetComponentsInChildren<PlaylistController>();
        }
        else
        {
            _playlists = GetComponentsInChildren<PlaylistController>();
        }
    }

    protected void Start()
    {
        // Keeps the application, and with it the playing music, running while it is not focused.
        Application.runInBackground = true;
        
        UpdatePlaylists();
        UpdateSounds();
    }

    public static bool IsMusicEnabled
    {
        // A missing key reads as 1, so music starts enabled.
        get { return PlayerPrefs.GetInt(MusicEnabledKey, 1) != 0; }
        set
        {
            PlayerPrefs.SetInt(MusicEnabledKey, value ? 1 : 0);
            PlayerPrefs.Save();
            
            // Instance falls back to FindObjectOfType when Awake has not cached this component.
            Instance.UpdatePlaylists();
        }
    }
    
    public static bool IsSoundsEnabled
    {
        get { return PlayerPrefs.GetInt(SoundsEnabledKey, 1) != 0; }
        set
        {
            PlayerPrefs.SetInt(SoundsEnabledKey, value ? 1 : 0);
            PlayerPrefs.Save();
            
            Instance.UpdateSounds();
        }
    }

    private void UpdatePlaylists()
    {
        if (IsMusicEnabled)
        {
            foreach (var playlist in _playlists)
            {
                // A song is only started when the playlist is not already playing, so turning
                // music on again does not restart the current track.
                if (playlist.PlaylistState != PlaylistController.PlaylistStates.Playing)
                {
                    playlist.PlayNextSong();
                }

                playlist.UnmutePlaylist();
            }
        }
        else
        {
            foreach (var playlist in _playlists)
            {
                // Muting leaves the playlist state as it is; turning music back on unmutes it, and
                // a song is started only if it is no longer playing.
                playlist.MutePlaylist();
            }
        }
    }

    private void UpdateSounds()
    {
        if (IsSoundsEnabled)
        {
            // Every group bus is switched together; individual bus mute states are not kept.
            foreach (var groupBus in MasterAudio.GroupBuses)
            {
                MasterAudio.UnmuteBus(groupBus.busName);
            }
        }
        else
        {
            foreach (var groupBus in MasterAudio.GroupBuses)
            {
                MasterAudio.MuteBus(groupBus.busName);
            }
        }
    }
}
