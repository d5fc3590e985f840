namespace Gameplay
{
    public interface IHeroState : IInputController
    {
        void Update();
        void OnActivateManualMode();
        void OnActivateAutoMode();
        void ToIdleState();
        void Die();
        void GetSilent(bool silentActivation);
        void GetHardCC(EffectType effectType = EffectType.Stun);
        void UnGetHardCC(EffectType effectType = EffectType.Stun);
        void OnFinishCastASkill(int keepAtkChance = 0);
        void OnEnemyChanged();
        void OnAllyChanged();
        void GameplayEventCallback(EGameplayEvents receivedEvent);
    }
}
