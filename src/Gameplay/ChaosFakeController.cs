/*
 * A creep controller that adds nothing to its base class.
 */
using UnityEngine;

namespace Gameplay
{
    public class ChaosFakeController : CreepController
    {
    }
}
