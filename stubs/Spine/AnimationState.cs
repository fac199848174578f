// Stand-in for the Spine runtime's AnimationState and its delegates: tracks of queued animations on simulated time,
// raising Start, Event, Complete and End in Spine's order (each on the track entry first, then on the state).
using System.Collections.Generic;

namespace Spine
{
    public delegate void StartEndDelegate(AnimationState state, int trackIndex);
    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; private set; }

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queues the animation after the last one on the track; a delay of 0 or less counts from that one's end.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            // Spine also subtracts the mix time set in AnimationStateData here, but this stub
            // ignores mixes, so the queued entry starts exactly at the last one's end.
            if (delay <= 0) delay += last.Duration;
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;
            current.next = null;
            current.OnEnd(this, trackIndex);
            if (End != null) End(this, trackIndex);
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null || delta <= 0) continue;
                float last = current.time;
                current.time += delta;
                float duration = current.Duration;

                // A blank skeleton's animation carries one event, named after the animation, at its middle.
                int passes = current.loop ? Passes(current.time - duration / 2, duration) - Passes(last - duration / 2, duration)
                    : (last < duration / 2 && current.time >= duration / 2 ? 1 : 0);
                for (int n = 0; n < passes && tracks[i] == current; n++)
                {
                    Event e = new Event(new EventData(current.Name));
                    current.OnEvent(this, i, e);
                    if (Event != null) Event(this, i, e);
                }
                if (tracks[i] != current) continue;

                int loops = current.loop ? (int)(current.time / duration) : 1;
                if (current.loop ? loops > (int)(last / duration) : last < duration && current.time >= duration)
                {
                    current.OnComplete(this, i, loops);
                    if (Complete != null) Complete(this, i, loops);
                    if (tracks[i] != current) continue;
                }

                TrackEntry next = current.next;
                if (next != null)
                {
                    if (current.time >= next.delay)
                    {
                        next.time = current.time - next.delay;
                        SetCurrent(i, next);
                    }
                }
                else if (!current.loop && current.time >= duration)
                {
                    ClearTrack(i);
                }
            }
        }

        private static int Passes(float time, float duration)
        {
            return time < 0 ? 0 : 1 + (int)(time / duration);
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry current = tracks[trackIndex];
            if (current != null)
            {
                current.next = null;
                current.OnEnd(this, trackIndex);
                if (End != null) End(this, trackIndex);
            }
            // There is no crossfade: the old entry ends at once, where Spine keeps it as the mix
            // source for the time set in AnimationStateData.
            tracks[trackIndex] = entry;
            entry.OnStart(this, trackIndex);
            if (Start != null) Start(this, trackIndex);
        }
    }
}
