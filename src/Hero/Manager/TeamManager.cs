/*
 * Declares an empty TeamManager class with only a parameterless constructor.
 */
namespace Hero.Manager
{
    public class TeamManager
    {
        public TeamManager()
        {

        }
    }
}
