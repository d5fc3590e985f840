// Stand-in for the Spine runtime's Animation: a name, a length in seconds and the events keyed in it, sorted by time.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration, List<Event> events)
        {
            Name = name;
            Duration = duration;
            Events = events;
            Events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public string Name { get; }
        public float Duration { get; }
        public List<Event> Events { get; }
    }
}
