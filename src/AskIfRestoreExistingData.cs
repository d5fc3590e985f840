/*
 * Sent after a new sign-in when the account already has cloud data, to ask whether to restore it.
 */
using GameEvent.Contracts;

public class AskIfRestoreExistingData : IGameEvent
{
}
