namespace Gameplay.Combat
{

    public class TurretStateComponent : StateComponent
    {
    }
}
