namespace Gameplay
{
    public interface IHealth
    {
        void TakeDamage(float damage, float critRate, EffectType effect);
    }
}
