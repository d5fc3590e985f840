using GameEvent.Contracts;

namespace Gameplay
{
    public class LinaCastASkillEvent : IGameEvent
    {
    }
}
