using UnityEngine;

namespace Gameplay
{
    public class CharacterEffectManager : MonoBehaviour
    {
    }
}
