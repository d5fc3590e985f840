using UnityEngine;

namespace Gameplay
{
    public interface ICharacterObject
    {
        bool IsTargetable { get; }
        Transform GetTransform();
        float GetXPosition();
        void SetParty(bool isAlly);
    }
}
