using GameEvent.Contracts;

namespace Tutorial
{
    // Sent when the steps that matter in a tutorial are done; the tutorial then counts as passed.
    public class TutorialClearStepsEvent : IGameEvent
    {
        public TutorialType tutType;

        public TutorialClearStepsEvent(TutorialType tutType)
        {
            this.tutType = tutType;
        }
    }
}
