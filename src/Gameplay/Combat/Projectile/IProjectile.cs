namespace Gameplay.Combat.Projectile
{
    public interface IProjectile
    {
    }
}
