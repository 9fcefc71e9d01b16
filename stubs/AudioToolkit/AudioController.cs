// Stand-in for the audio toolkit's AudioController and SingletonMonoBehaviour<T>, written from the
// game's calls. No sound is played: it keeps which audio items are playing and whether sound is
// muted and music enabled. Not the toolkit's code.
using System.Collections.Generic;
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Instance => FindObjectOfType<T>();

    public static bool DoesInstanceExist() => Instance != null;
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    private static readonly HashSet<string> Playing = new HashSet<string>();

    public static bool SoundMuted { get; private set; }
    public static bool MusicEnabled { get; private set; } = true;

    public static void Play(string audioId) => Playing.Add(audioId);

    public static void Play(string audioId, float volume, float delay) => Play(audioId);

    public static void Stop(string audioId) => Playing.Remove(audioId);

    public static void Stop(string audioId, float fadeOut) => Stop(audioId);

    public static bool IsPlaying(string audioId) => Playing.Contains(audioId);

    public static void MuteSound(bool mute) => SoundMuted = mute;

    public static void EnableMusic(bool enable) => MusicEnabled = enable;
}
