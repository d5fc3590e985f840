namespace Gameplay.Combat
{
    public class Nexus : Character
    {
        protected int nexusId;
        protected int nexusLevel;

        public override bool IsTargetable
        {
            get => isTargetable;
            set
            {
                isTargetable = value;
                OnCharacterTargetableChanged.Invoke(this);
                OnBuildingTargetableChanged.Invoke(this);
            }
        }

        public void SetParty(bool isAlly, int nexusId, int level)
        {
            SetParty(isAlly);
            this.nexusId = nexusId;
            nexusLevel = level;
        }

        public override void OnCharacterSpawned()
        {
            base.OnCharacterSpawned();
            // The nexus can be attacked only once its side's turret has fallen (ArmyManager).
            isTargetable = false;
        }
    }
}
