// Stand-in for the Spine runtime's TrackEntry: one animation playing on a track of an AnimationState, with its Start/Event/Complete/End events.
namespace Spine
{
    public class TrackEntry
    {
        internal Animation animation;
        internal TrackEntry next;
        internal float delay;
        internal bool begun;

        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1;
        public float TrackTime { get; set; }
        // Animation time reached by the last update (-1 before the first); events are raised from there on.
        public float AnimationLast { get; set; } = -1;
        public float MixDuration { get; set; }
        public float MixTime { get; set; }

        public float AnimationTime
        {
            get
            {
                float d = animation?.Duration ?? 0;
                if (d <= 0) return 0;
                return Loop ? TrackTime % d : System.Math.Min(TrackTime, d);
            }
        }

        public event AnimationState.TrackEntryDelegate Start, End, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void RaiseStart() => Start?.Invoke(this);
        internal void RaiseEnd() => End?.Invoke(this);
        internal void RaiseComplete() => Complete?.Invoke(this);
        internal void RaiseEvent(Event e) => Event?.Invoke(this, e);

        public override string ToString() => animation?.Name ?? "<none>";
    }
}
