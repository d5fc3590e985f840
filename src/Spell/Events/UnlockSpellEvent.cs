using GameEvent.Contracts;
using Gameplay;

namespace GameEvent.Events.Spell
{
    public class UnlockSpellEvent : IGameEvent
    {
        public SpellType Spell { get; }

        public UnlockSpellEvent(SpellType spell)
        {
            Spell = spell;
        }
    }
}
