/*
 * An empty component with no fields or behaviour.
 */
using UnityEngine;

namespace Gameplay
{
    public class SpellData : MonoBehaviour
    {
    }
}
