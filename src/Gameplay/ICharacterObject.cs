using UnityEngine;

namespace Gameplay
{
    public interface ICharacterObject
    {
        bool IsTargetable { get; }
        Transform GetTransform();
        Vector3 GetPosition();
        float GetXPosition();
        void SetParty(bool isAlly);
        void CharacterDie(ICharacterObject icb);
    }
}
