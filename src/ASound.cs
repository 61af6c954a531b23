/*
 * Plays named sound effects and a looping music playlist through the instance that Awake stores in
 * Current, which every static method reads. PlayMusic records when to fade in, when to start
 * fading out near the clip end and when to switch tracks. Update compares those times with
 * Time.time each frame to set the MusicSource volume, stop it or call PlayNextMusic.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Содержит всю звуковую систему игры. Имеются управления фоновой музыкой
///  и ассоциированные с каждым элементом подпакитонные звуки. Глобальные звуки
///  цепляюстся к игровому обекту и могут быть воспроизведены с помощью AudioSource.Play()
/// или ASound.Play(name).
/// </summary>
public class ASound : MonoBehaviour
{
    public static ASound Current;

    public AudioSource MusicSource;
    public AudioSource EffectSource;

    public AudioClip[] Musics;

    public float MusicVolume;
    public SoundItem[] Effects;
    public SoundPack Sounds;


    private float _nextMusic;
    private int _currentMusic;

    private float _volumeMusicST;
    private float _volumeMusicDT;
    private bool _fadeIn;

    private float _volumeMusicStopTime;
    
    public void Awake()
    {
        Current = this;
    }
    
    public void Start()
    {
        PlayDefaultMusic();
    }

    /// <summary>
    /// Играет одиночный звук на AudioSource с заданной громкостью
    /// </summary>
    /// <param name="name">Название проигрываемого звука.</param>
    public static float PlayEffect(string name, float scale = 1)
    {
        // A scale of zero or below plays nothing and returns 0, the same result as a name that is
        // not found.
        if (scale <= 0)
        {
            return 0;
        }
        
        for (int i = 0; i < Current.Effects.Length; i++)
        {
            var effect = Current.Effects[i];
            if (effect.Name == name)
            {
                Current.EffectSource.PlayOneShot(effect.Clip, scale.Between(0.01F, 1));
                // Returns the first match's clip length in seconds so callers can wait for the
                // sound to finish.
                return effect.Clip.length;
            }
        }
        Debug.LogWarning("Effect not found");
        
        return 0;
    }

    public static float Play(string name)
    {
        return Current.Sounds.Play(name);
    }

    public static void PlayClip(AudioClip clip)
    {
        Current.EffectSource.PlayOneShot(clip);
    }

    public static bool IsPlaying()
    {
        return Current.EffectSource.isPlaying;
    }

    public static void Stop()
    {
        Current.EffectSource.Stop();
    }

    public static void PlayDefaultMusic()
    {
        PlayMusic(UnityEngine.Random.Range(0, Current.Musics.Length), 3); 
    }

    public static void PlayNextMusic()
    {
        int i = Current._currentMusic + 1;
        if (i >= Current.Musics.Length)
            i = 0;
        PlayMusic(i, 3);
    }

    public static void PlayMusic(int index, float duration = 0)
    {
        // Stopping comes first, so an out-of-range index leaves the music silent without touching
        // the fade or playlist timers.
        Current.MusicSource.Stop();
        if (index < 0 || index >= Current.Musics.Length)
        {
            return;
        }
        Current.MusicSource.clip = Current.Musics[index];
        Current.MusicSource.Play();

        Current._fadeIn = true;
        Current._volumeMusicST = Time.time;
        Current._volumeMusicDT = duration;
        // Example: a 120 s clip started at time 10 with duration 3 fades in from 10 to 13 and
        // starts fading out at 127, and _nextMusic hands over to the next track at 131.
        Current._volumeMusicStopTime = Time.time + Current.Musics[index].length - duration;

        Current._currentMusic = index;
        Current._nextMusic = Time.time + Current.Musics[index].length + 1;
    }

    public static void StopMusic(float duration = 0)
    {
        Current._volumeMusicST = Time.time;
        Current._volumeMusicDT = duration;
        // _nextMusic is left unchanged, so Update still starts the next track when its time comes.
        Current._fadeIn = false;
    }

    public void Update()
    {
        if (_volumeMusicST + _volumeMusicDT >= Time.time)
        {
            // Linear ramp: with MusicVolume 0.8 and duration 3, 1.5 s into the window gives 0.4
            // when fading either in or out, and the clamps keep the volume between 0 and
            // MusicVolume.
            MusicSource.volume = _fadeIn
                ? Mathf.Min(MusicVolume, MusicVolume*((Time.time - _volumeMusicST)/(_volumeMusicDT)))
                : Mathf.Max(0, MusicVolume*(1 - (Time.time - _volumeMusicST)/(_volumeMusicDT)));
        }
        else if (_volumeMusicST != 0)
        {
            // Zero marks that no fade is running, so this settling step runs once per fade.
            _volumeMusicST = 0;
            if (_fadeIn)
            {
                MusicSource.volume = MusicVolume;
            }
            else
            {
                MusicSource.Stop();
            }
        }

        if (_volumeMusicStopTime != 0 && _volumeMusicStopTime < Time.time)
        {
            _volumeMusicStopTime = 0;
            // Reuses the fade-in duration as the fade-out length, unless StopMusic has replaced it
            // since.
            StopMusic(_volumeMusicDT);
        }

        if (_nextMusic != 0 && _nextMusic < Time.time)
        {
            PlayNextMusic();
        }
    }
}

[Serializable]
public class SoundItem
{
    public string Name;
    public AudioClip Clip;
}
