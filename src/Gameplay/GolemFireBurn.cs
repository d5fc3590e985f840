
namespace Gameplay
{
    public class GolemFireBurn : CreepSkill
    {
    }
}
