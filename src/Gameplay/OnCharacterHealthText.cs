using UnityEngine;

namespace Gameplay
{
    public delegate void OnCharacterHealthText(Transform target, int textType, int value, float offsetY);
}
