/*
 * Lists hero stat kinds with explicit values 1 to 15, keeping None as 0 and the default.
 */
namespace Hero.Models
{
	public enum AttributeId
	{
		None = 0,
		Damage = 1,
		Health = 2,
		HealthRegen = 3,
		Armor = 4,
		DodgeRate = 5,
		CoolDownReduction = 6,
		EffectReduction = 7,
		LifeStealRate = 8,
		ReflectionRate = 9,
		MoveventSpeed = 10,
		MagicDamage = 11,
		CritRate = 12,
		CritDamage = 13,
		AttackSpeed = 14,
		MagicResist = 15,
	}
}
