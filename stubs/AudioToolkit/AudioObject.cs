// Stand-in for ClockStone Audio Toolkit's AudioObject: one playing audio item and its clip's length.
using UnityEngine;

public class AudioObject
{
    public readonly string audioID;
    public readonly float volume;
    private readonly float endTime;
    private bool stopped;

    internal AudioObject(string audioID, float volume, float delay, float startTime)
    {
        this.audioID = audioID;
        this.volume = volume;
        // The audio items' clips are not here: each is a blank clip, 0 s long.
        clipLength = 0f;
        endTime = Time.time + delay + Mathf.Max(0f, clipLength - startTime);
    }

    public float clipLength { get; private set; }

    public bool IsPlaying()
    {
        return !stopped && Time.time < endTime;
    }

    public void Stop()
    {
        stopped = true;
    }
}
