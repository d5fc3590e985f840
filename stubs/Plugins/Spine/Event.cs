// Stand-in for the Spine runtime's Event / EventData: a named event of an animation (data and name are public, as the game reads them).
namespace Spine
{
    public class EventData
    {
        public string name;

        public EventData(string name) { this.name = name; }

        public string Name => name;

        public override string ToString() => name;
    }

    public class Event
    {
        public EventData data;
        public float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public EventData Data => data;

        public override string ToString() => data.name;
    }
}
