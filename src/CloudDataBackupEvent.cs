/*
 * Game event that carries one success flag, fixed when it is constructed.
 */
using GameEvent.Contracts;

public class CloudDataBackupEvent : IGameEvent
{
    public bool isSuccess = false;

    public CloudDataBackupEvent(bool success)
    {
        isSuccess = success;
    }
}
