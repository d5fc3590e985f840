namespace Gameplay.Combat
{
    public delegate void OnCharacterHealthText(ICharacter character, int textType, int value, float offsetY);
}
