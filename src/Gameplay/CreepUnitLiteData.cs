using UnityEngine;

namespace Gameplay
{
    public struct CreepUnitLiteData
    {
        public float cooldownTime;
        public Sprite creepAvatar;
        public int energyToCall;
    }
}
