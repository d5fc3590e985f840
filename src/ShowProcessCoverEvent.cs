/*
 * Shows or hides the full-screen cover while a store purchase is in progress.
 */
using GameEvent.Contracts;

public class ShowProcessCoverEvent : IGameEvent
{
    public bool isShow;

    public ShowProcessCoverEvent(bool isShow)
    {
        this.isShow = isShow;
    }
}
