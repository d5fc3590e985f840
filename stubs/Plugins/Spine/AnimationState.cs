// Stand-in for the Spine runtime's AnimationState: plays named animations per track over stepped time, raising each entry's Start, keyed events, Complete and End.
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly SkeletonDataAsset data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        // data gives each animation's length and events; null gives every animation the placeholder default.
        public AnimationState(SkeletonDataAsset data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(animationName, loop);
            var old = GetCurrent(trackIndex);
            SetCurrent(trackIndex, entry);
            old?.RaiseEnd();
            return entry;
        }

        // Queues the animation after the track's last entry; delay <= 0 counts from that entry's end.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(animationName, loop);
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.delay = delay;
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float d = last.animation.Duration;
                delay += last.Loop && d > 0 ? d * (1 + (int)(last.TrackTime / d)) : System.Math.Max(d, last.TrackTime);
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            var old = tracks.ToArray();
            tracks.Clear();
            foreach (var e in old) e?.RaiseEnd();
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float d = delta;
                if (e.delay > 0)
                {
                    e.delay -= d;
                    if (e.delay > 0) continue;
                    d = -e.delay;
                    e.delay = 0;
                }
                e.TrackTime += d * e.TimeScale;
                Apply(e);
                var next = e.next;
                if (GetCurrent(i) != e || next == null || e.TrackTime < next.delay) continue;
                next.TrackTime = e.TrackTime - next.delay;
                next.delay = 0;
                tracks[i] = next;
                e.RaiseEnd();
                if (GetCurrent(i) == next) Apply(next);
            }
        }

        // Raises the events keyed between the entry's AnimationLast and its AnimationTime, and Complete at the end of each pass.
        private static void Apply(TrackEntry e)
        {
            if (!e.begun)
            {
                e.begun = true;
                e.RaiseStart();
            }
            var events = e.animation.Events;
            float d = e.animation.Duration, last = e.AnimationLast, now = e.AnimationTime;
            e.AnimationLast = now;
            bool wrapped = e.Loop && d > 0 && now < last;
            var fire = new List<Event>();
            foreach (var ev in events)
                if (ev.time > last && (wrapped || ev.time <= now)) fire.Add(ev);
            foreach (var ev in fire) e.RaiseEvent(ev);
            if (wrapped || (!e.Loop && last < d && now >= d)) e.RaiseComplete();
            if (!wrapped) return;
            fire.Clear();
            foreach (var ev in events)
                if (ev.time <= now) fire.Add(ev);
            foreach (var ev in fire) e.RaiseEvent(ev);
        }

        private TrackEntry NewEntry(string animationName, bool loop)
        {
            return new TrackEntry { animation = SkeletonDataAsset.FindAnimation(data, animationName), Loop = loop };
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
        }
    }
}
