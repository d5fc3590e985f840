/*
 * Adds nothing to SkillComponent; it keeps the base handling unchanged.
 */
namespace Gameplay.Combat
{
    public class TurretSkillManager : SkillComponent
    {
    }
}
