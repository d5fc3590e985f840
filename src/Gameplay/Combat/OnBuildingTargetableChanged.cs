namespace Gameplay.Combat
{
    public delegate void OnBuildingTargetableChanged(ICharacter building);
}
