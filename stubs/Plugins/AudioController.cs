// Stands in for the audio toolkit's AudioController (global static class): no sound device, it keeps which music and sounds are playing on the simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds and music by id. A one-shot sound counts as playing for a short simulated time
/// (0.5 s); music plays until stopped or replaced. IsPlaying answers from what was played.
/// </summary>
public static class AudioController
{
    const float SoundLength = 0.5f;
    static readonly Dictionary<string, float> _soundEnds = new Dictionary<string, float>();
    static string _music;
    static float _musicStart, _musicVolume, _globalVolume = 1f;
    static bool _paused;

    static AudioController()
    {
        StandIn.OnReset += () =>
        {
            _soundEnds.Clear();
            _music = null;
            _paused = false;
            _globalVolume = 1f;
        };
    }

    public static void Play(string audioID) => Play(audioID, 1f);

    public static void Play(string audioID, float volume) => _soundEnds[audioID] = Time.time + SoundLength;

    public static void PlayMusic(string audioID) => PlayMusic(audioID, 1f, 0f, 0f);

    public static void PlayMusic(string audioID, float volume) => PlayMusic(audioID, volume, 0f, 0f);

    /// <summary>Replaces the music; it starts after delay simulated seconds.</summary>
    public static void PlayMusic(string audioID, float volume, float delay, float startTime)
    {
        _music = audioID;
        _musicVolume = volume;
        _musicStart = Time.time + delay;
        _paused = false;
    }

    /// <summary>Plays the named playlist as the music.</summary>
    public static void PlayMusicPlaylist(string playlistName) => PlayMusic(playlistName);

    /// <summary>True while the sound, music or playlist with this id plays.</summary>
    public static bool IsPlaying(string audioID)
    {
        if (audioID == _music && !_paused && Time.time >= _musicStart) return true;
        return _soundEnds.TryGetValue(audioID, out float end) && Time.time < end;
    }

    public static void PauseMusic(float fadeOut = 0f) => _paused = _music != null;

    public static bool IsMusicPaused() => _paused;

    public static void UnpauseMusic(float fadeIn = 0f) => _paused = false;

    public static void StopMusic()
    {
        _music = null;
        _paused = false;
    }

    /// <summary>Overall volume, 0..1.</summary>
    public static void SetGlobalVolume(float volume) => _globalVolume = Math.Clamp(volume, 0f, 1f);

    public static float GetGlobalVolume() => _globalVolume;
}
