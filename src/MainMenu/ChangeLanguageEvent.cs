using GameEvent.Contracts;

namespace MainMenu
{
    public class ChangeLanguageEvent : IGameEvent
    {
        public Language language;

        public ChangeLanguageEvent(Language language)
        {
            this.language = language;
        }
    }
}
