/*
 * Declares an empty internal class with no fields or behaviour.
 */

namespace Assets.Scripts.Tower.UiControlder
{
    class TeamVisualHandler
    {
    }
}
