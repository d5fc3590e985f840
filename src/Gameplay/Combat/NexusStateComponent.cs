namespace Gameplay.Combat
{

    public class NexusStateComponent : StateComponent
    {
        public NexusStateComponent() { }

    }
}
