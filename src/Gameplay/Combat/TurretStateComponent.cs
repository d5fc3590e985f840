/*
 * Adds nothing to StateComponent; it inherits all state handling unchanged.
 */
namespace Gameplay.Combat
{
    using UnityEngine;

    public class TurretStateComponent : StateComponent
    {
    }
}
