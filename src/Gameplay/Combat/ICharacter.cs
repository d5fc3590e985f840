using UnityEngine;

namespace Gameplay.Combat
{
    public interface ICharacter
    {
        ECharacterType CharacterType { get; }
        bool IsAlly { get; }
        bool IsAuto { get; set; }
        bool IsTargetable { get; set; }
        IStatComponent StatComponent { get; }
        Transform Transform { get; }
    }
}
