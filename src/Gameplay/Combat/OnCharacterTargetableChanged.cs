namespace Gameplay.Combat
{
    public delegate void OnCharacterTargetableChanged(ICharacter character);
}
