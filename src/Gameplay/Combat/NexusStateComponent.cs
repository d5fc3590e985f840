/*
 * Adds nothing to StateComponent beyond an empty public constructor.
 */
namespace Gameplay.Combat
{
    using UnityEngine;

    public class NexusStateComponent : StateComponent
    {
        public NexusStateComponent() { }

    }
}
