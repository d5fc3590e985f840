using GameEvent.Contracts;
using Gameplay;

namespace GameEvent.Events.Spell
{
    public class OpenPopupUnlockSpellEvent : IGameEvent
    {
        public SpellType Spell { get; }

        public OpenPopupUnlockSpellEvent(SpellType spell)
        {
            Spell = spell;
        }
    }
}
