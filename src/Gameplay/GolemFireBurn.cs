/*
 * An empty creep skill; all of its behavior comes from CreepSkill.
 */
using Spine;

namespace Gameplay
{
    public class GolemFireBurn : CreepSkill
    {
    }
}
