using GameEvent.Contracts;
using Tutorial;

// Sent when the player did what a tutorial step asked; the running tutorial of that type steps on.
public class TutorialDoneStateEvent : IGameEvent
{
    public TutorialType tutType;

    public TutorialDoneStateEvent(TutorialType tutType)
    {
        this.tutType = tutType;
    }
}
