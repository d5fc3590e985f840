namespace Gameplay
{
    public interface ICreepState
    {
        void Update();
        void ToIdleState();
        void ToAccostState();
        void Die();
        void GetSilent(bool activate);
        void GetHardCC(EffectType effectType = EffectType.Stun);
        void UnGetHardCC(EffectType effectType = EffectType.Stun);
        void OnSomeSkillRefreshed();
        void OnEnemyChanged();
        void OnAllyChanged();
        void GameplayEventCallback(EGameplayEvents receivedEvent);
    }
}
