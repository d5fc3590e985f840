/*
 * Serializable pairing of a player resource type with an integer amount.
 */
using GameEvent.Events;

[System.Serializable]
public class PlayerResourceWithValue
{
    public PlayerResourceType ResourceType;
    public int Value;
}
