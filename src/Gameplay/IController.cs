using System;

namespace Gameplay
{
    public interface IController
    {
        Action OnDieAction { get; set; }
        void GetSilent(bool effectActivation);
        void GetHardCC(EffectType effectType = EffectType.Stun);
        void UnGetHardCC(EffectType effectType = EffectType.Stun);
    }
}
