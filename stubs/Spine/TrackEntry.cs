// Stand-in for the Spine runtime's TrackEntry: one animation on a track, with its own Start/End/Complete/Event callbacks.
namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry next;
        internal float delay;
        internal float time;
        internal readonly bool loop;

        internal TrackEntry(string name, bool loop)
        {
            Name = name;
            this.loop = loop;
        }

        internal string Name { get; private set; }

        // A blank skeleton's animations all last one second of animation time.
        internal float Duration { get { return 1f; } }

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        internal void OnStart(AnimationState state, int index) { if (Start != null) Start(state, index); }
        internal void OnEnd(AnimationState state, int index) { if (End != null) End(state, index); }
        internal void OnEvent(AnimationState state, int index, Event e) { if (Event != null) Event(state, index, e); }
        internal void OnComplete(AnimationState state, int index, int loopCount) { if (Complete != null) Complete(state, index, loopCount); }
    }
}
