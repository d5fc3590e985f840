namespace Gameplay
{
    public delegate void GameEvents(EGameplayEvents gameEvent);
}
