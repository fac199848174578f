// Stand-in for ClockStone Audio Toolkit's AudioController: plays audio items by id; no sound is output here.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private static readonly List<AudioObject> playing = new List<AudioObject>();
    private static AudioObject music;

    public static AudioObject Play(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        playing.RemoveAll(a => !a.IsPlaying());
        AudioObject audio = new AudioObject(audioID, volume, delay, startTime);
        playing.Add(audio);
        return audio;
    }

    public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        if (music != null) music.Stop();
        music = Play(audioID, volume, delay, startTime);
        return music;
    }

    /// <summary>
    /// fadeOutLength is ignored; the toolkit fades out over it.
    /// </summary>
    public static bool Stop(string audioID, float fadeOutLength)
    {
        bool found = false;
        foreach (AudioObject audio in playing)
        {
            if (audio.audioID != audioID || !audio.IsPlaying()) continue;
            audio.Stop();
            found = true;
        }
        return found;
    }
}
