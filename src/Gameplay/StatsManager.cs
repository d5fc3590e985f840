/*
 * Holds a character's baseline and live combat stats, and turns incoming buffs, debuffs, control
 * effects and damage into changes on the live copy. A buff or debuff is first resolved to a flat
 * amount: rate values are scaled by the baseline and clamped to the configured limits. That amount
 * is applied through ChangeStatsByAffecter and then handed to the buff or debuff manager for
 * tracking. Damage flows from GetDamaged through dodge, resistance, crit and reflection into
 * MinusHealth, which clamps health at zero and dispatches the last-hit event once. Awake must run
 * before any of this, since it fetches the managers and the game config that the caps read.
 */
#region Using
using UnityEngine;
using GameConfigs;
using Common.Utilities;
#endregion

namespace Gameplay
{
	/// <summary>
	/// Implements ISkillAffectReceiver, so skills reach it through GetBuffs, GetDebuffs,
	/// GetDamaged, GetBadEffect and the pull, push and knock calls. Reflected damage is sent back
	/// through the same interface.
	/// </summary>
	public class StatsManager : MonoBehaviour, ISkillAffectReceiver
	{
		#region Field

		/// <summary>
		/// Baseline stats. Every Rate modifier multiplies against these values, and
		/// originStats.Health is the ceiling that health is clamped to, so it acts as max health.
		/// </summary>
		[SerializeField]
		protected CharacterBaseStats originStats = new CharacterBaseStats ();

		/// <summary>
		/// Live stats that buffs, debuffs and damage change. SetBaseStats, GetBaseStats and
		/// DoStuffOnSpawned reset them from originStats.
		/// </summary>
		[SerializeField]
		protected CharacterBaseStats currentStats = new CharacterBaseStats ();

		[SerializeField]
		protected CharacterComponents characterComponent;

		protected CharacterEffectManager effectManager;
		protected GameConfigScripableObject gameConfig;
		protected GameplayEffector gameplayEffector;
		protected BuffedManager buffedManager;
		protected DebuffedManager debuffedManager;
		protected Transform trans;
		/// <summary>
		/// Source of the most recent hit that got past dodge; OnRunOutOfHeal reports it as the
		/// killer.
		/// </summary>
		protected ISkillAffectReceiver lastImpacter;
		protected ISkill lastSkillImpacter;

		[SerializeField]
		protected ECharacterType characterType;

		[SerializeField]
		protected bool isSkillLocked;

		/// <summary>
		/// Set by a CompletePhysicResist buff and cleared only when ChangeStatsByAffecter gets a
		/// negative value for that stat. While it is set, every physical hit deals exactly 1.
		/// </summary>
		[SerializeField]
		protected bool isCompletePhysicResist;

		[SerializeField]
		protected bool isCompleteMagicResist;

		/// <summary>
		/// Base height for floating health numbers; successive texts are offset upward from it so
		/// they do not stack.
		/// </summary>
		[SerializeField]
		private float textHealthHeight = 4;
		private int textHealthHeightIndex = -1;

		#endregion

		#region Event

		protected event HandleOnStatsChanged onStatsChanged;

		protected event HandleOnHealthChanged onHealthChanged;

		/// <summary>
		/// Uses the parameterless health-changed delegate type and is fired by
		/// GetSkillRestartedCooldown.
		/// </summary>
		protected event HandleOnHealthChanged onForceRestartSkillCooldown;

		#endregion

		#region Property

		public CharacterBaseStats OriginStats {
			get {
				return originStats;
			}
			// Setting the baseline also refreshes its physical damage multiplier, the same kind of
			// value PhysicDamageTaken reads from the live stats.
			set {
				originStats = value;
				originStats.UpdatePhysicMultiplier ();
			}
		}

		public virtual CharacterBaseStats CurrentStats {
			get {
				return currentStats;
			}
			// After assignment, zero rate changes to attack and move speed add nothing but fire
			// the stats-changed event, so listeners re-read the speeds.
			set {
				currentStats = value;
				currentStats.UpdatePhysicMultiplier ();
				ChangeStatsByAffecter (ECharacterStat.AttackSpeed, 0, ValueType.Rate);
				ChangeStatsByAffecter (ECharacterStat.MoveSpeed, 0, ValueType.Rate);
			}
		}

		public float MoveSpeed {
			get {
				return currentStats.MoveventSpeed;
			}
		}

        public int Health
        {
            get
            {
                return currentStats.Health;
            }
        }
		/// <summary>
		/// Ratio of current move speed to a fixed 2.5 reference: a speed of 5 gives 2, and 1.25
		/// gives 0.5.
		/// </summary>
		public virtual float MoveSpeedRate {
			get {
				const float DEFAULT_MOVE_SPEED = 2.5f;
				return currentStats.MoveventSpeed / DEFAULT_MOVE_SPEED;
			}
		}

		public float AttackSpeed {
			get {
				return currentStats.AttackSpeed;
			}
		}

		public float CurrentPhysicDamage {
			get {
				return currentStats.Damage;
			}

			set {
				currentStats.Damage = value;
			}
		}

		public float CurrentMagicDamage {
			get {
				return currentStats.MagicDamage;
			}
		}

		public float CurrentCritRate {
			get {
				return currentStats.CritRate;
			}
		}

		public float CurrentCritDamage {
			get {
				return currentStats.CritDamage;
			}
		}

		public float CurrentLifeSteal {
			get {
				return currentStats.LifeStealRate;
			}
		}

		/// <summary>
		/// True when debuff reduction reaches 100% or the character has no health left; GetDebuffs
		/// and GetBadEffect then do nothing.
		/// </summary>
		public bool IsEffectResist {
			get {
				return currentStats.EffectReduction >= 1 ||
				!(currentStats.Health > 0);
			}
		}

		public bool IsSkillLocked {
			get {
				return isSkillLocked;
			}

			set {
				isSkillLocked = value;
			}
		}

		public float CurrentSpeed {
			get {
				return currentStats.MoveventSpeed;
			}
		}

		/// <summary>
		/// Each read advances a counter through 0..4 and adds 0.3 per step, so with the default 4
		/// the heights run 4, 4.3, 4.6, 4.9, 5.2 and then wrap back to 4. Reading this property
		/// therefore changes state.
		/// </summary>
		protected float TextHealthHeight {
			get {
				textHealthHeightIndex = ++textHealthHeightIndex % 5;
				return textHealthHeight + textHealthHeightIndex * 0.3f;
			}
		}

		public virtual bool IsAlly {
			get {
				return false;
			}
		}

		public Transform Trans {
			get {
				return trans;
			}
		}

		#endregion

		#region Unity

		/// <summary>
		/// Requires a CharacterComponents on the same GameObject; every buff, debuff and cap path
		/// below depends on the references taken here.
		/// </summary>
		protected virtual void Awake ()
		{
			characterComponent = GetComponent<CharacterComponents> ();
			buffedManager = characterComponent.BuffedManager;
			debuffedManager = characterComponent.DebuffedManager;
			effectManager = characterComponent.CharacterEffectManager;
			gameplayEffector = GameplayEffector.Instance;
			gameConfig = Singleton<GameConfigManager>.Instance.Config;

		}

		protected virtual void Start ()
		{
			// Cached here, so text and effect calls that use trans must come after Start.
			trans = transform;
		}

		#endregion

		#region Invoker

		/// <summary>
		/// Passing isAdd as false unsubscribes the same delegate; the two methods below follow the
		/// same pattern.
		/// </summary>
		public void AddStatsChangeListener (HandleOnStatsChanged methods, bool isAdd = true)
		{
			if (isAdd) {
				onStatsChanged += methods;
			} else {
				onStatsChanged -= methods;
			}
		}

		public void AddHealthChangedListener (HandleOnHealthChanged methods, bool isAdd = true)
		{
			if (isAdd) {
				onHealthChanged += methods;
			} else {
				onHealthChanged -= methods;
			}
		}

		public void AddOnForceRestartSkillCooldownEvent (HandleOnHealthChanged method, bool isAdd = true)
		{
			if (isAdd) {
				onForceRestartSkillCooldown += method;
			} else {
				onForceRestartSkillCooldown -= method;
			}
		}

		public void InvokeStatsChangeEvent (ECharacterStat statChanged)
		{
			if (onStatsChanged != null) {
				onStatsChanged (statChanged);
			}
		}

		public void InvokeHealthChanged ()
		{
			if (onHealthChanged != null) {
				onHealthChanged ();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Installs the baseline and resets live stats to it. A positive timeLife schedules
		/// KillSelf by name, and MinusHealth cancels that timer if the character dies first.
		/// </summary>
		public virtual void GetBaseStats (CharacterBaseStats structData, float timeLife = -1)
		{
			OriginStats = structData;
			CurrentStats = originStats;

			if (timeLife > 0)
				Invoke ("KillSelf", timeLife);
		}

		public virtual void SetBaseStats (CharacterBaseStats structData)
		{
			OriginStats = structData;
			CurrentStats = originStats;
		}

		/// <summary>
		/// Changes the baseline and the live value by the same flat amount, so a permanent upgrade
		/// survives later resets. Speed, magic resist, magic damage, attack speed, dodge and
		/// cooldown are capped at their configured maximum; the other stats are not. The max-health
		/// stats return before the event fires, while the complete-resist stats reach it without
		/// changing anything.
		/// </summary>
		public virtual void ChangeOriginStats (ECharacterStat stat, float value)
		{
			switch (stat) {
			case ECharacterStat.CurrentMaxHealth:
			case ECharacterStat.OriginMaxHealth:
				return;
			case ECharacterStat.Health:
				// The baseline is the clamp ceiling, so raising both values increases max and
				// current health together; the value is truncated to int.
				originStats.Health += (int)value;
				currentStats.Health += (int)value;
				break;
			case ECharacterStat.Armor:
				originStats.Armor += value;
				currentStats.Armor += value;
				break;
			case ECharacterStat.MoveSpeed:
				originStats.MoveventSpeed += value;
				if (originStats.MoveventSpeed >= gameConfig.MaxMoveSpeed) {
					originStats.MoveventSpeed = gameConfig.MaxMoveSpeed;
				}
				currentStats.MoveventSpeed += value;
				if (currentStats.MoveventSpeed >= gameConfig.MaxMoveSpeed) {
					currentStats.MoveventSpeed = gameConfig.MaxMoveSpeed;
				}
				break;
			case ECharacterStat.MagicResist:
				originStats.MagicResist += value;
				if (originStats.MagicResist >= gameConfig.MaxMagicResist) {
					originStats.MagicResist = gameConfig.MaxMagicResist;
				}
				currentStats.MagicResist += value;
				if (currentStats.MagicResist >= gameConfig.MaxMagicResist) {
					currentStats.MagicResist = gameConfig.MaxMagicResist;
				}
				break;
			case ECharacterStat.PhysicDamages:
				originStats.Damage += value;
				currentStats.Damage += value;
				break;
			case ECharacterStat.MagicDamages:
				originStats.MagicDamage += value;
				if (originStats.MagicDamage >= gameConfig.MaxMagicDamage) {
					originStats.MagicDamage = gameConfig.MaxMagicDamage;
				}
				currentStats.MagicDamage += value;
				if (currentStats.MagicDamage >= gameConfig.MaxMagicDamage) {
					currentStats.MagicDamage = gameConfig.MaxMagicDamage;
				}
				break;
			case ECharacterStat.AttackSpeed:
				originStats.AttackSpeed += value;
				if (originStats.AttackSpeed >= gameConfig.MaxAtkSpeed) {
					originStats.AttackSpeed = gameConfig.MaxAtkSpeed;
				}
				currentStats.AttackSpeed += value;
				if (currentStats.AttackSpeed >= gameConfig.MaxAtkSpeed) {
					currentStats.AttackSpeed = gameConfig.MaxAtkSpeed;
				}
				break;
			case ECharacterStat.DebuffResist:
				originStats.EffectReduction += value;
				currentStats.EffectReduction += value;
				break;
			case ECharacterStat.CritDamage:
				originStats.CritDamage += value;
				currentStats.CritDamage += value;
				break;
			case ECharacterStat.HealthRegen:
				originStats.HealthRegen += value;
				currentStats.HealthRegen += value;
				break;
			case ECharacterStat.CritRate:
				originStats.CritRate += value;
				currentStats.CritRate += value;
				break;
			case ECharacterStat.Dodge:
				originStats.DodgeRate += value;
				if ((originStats.DodgeRate) >= gameConfig.MaxDodgeRate) {
					originStats.DodgeRate = gameConfig.MaxDodgeRate;
				}
				currentStats.DodgeRate += value;
				if ((currentStats.DodgeRate) >= gameConfig.MaxDodgeRate) {
					currentStats.DodgeRate = gameConfig.MaxDodgeRate;
				}
				break;
			case ECharacterStat.Cooldown:
				originStats.CoolDownReduction += value;
				if (originStats.CoolDownReduction >= gameConfig.MaxCooldown) {
					originStats.CoolDownReduction = gameConfig.MaxCooldown;
				}
				currentStats.CoolDownReduction += value;
				if (currentStats.CoolDownReduction >= gameConfig.MaxCooldown) {
					currentStats.CoolDownReduction = gameConfig.MaxCooldown;
				}
				break;
			case ECharacterStat.CompleteMagicResist:
				break;
			case ECharacterStat.CompletePhysicResist:
				break;
			default:
				Debug.LogError (stat + " Missing");
				break;
			}
			InvokeStatsChangeEvent (stat);
		}

		/// <summary>
		/// Adds the caster's stats to a skill's damage before it is sent. Physical damage adds flat
		/// damage (50 + 30 = 80), while magic scales by magic damage (100 with 0.2 becomes 120).
		/// True and reflection damage return unchanged and without crit fields, so they never crit.
		/// </summary>
		public SSkillDamages GetSkillDamageStruct (SSkillDamages skillDamageData)
		{
			switch (skillDamageData.type) {
			case DamagesType.Physic:
				skillDamageData.value += currentStats.Damage;
				break;
			case DamagesType.Magic:
				skillDamageData.value *= 1 + currentStats.MagicDamage;
				break;
			case DamagesType.TrueDamage:
			case DamagesType.Reflection:
			case DamagesType.OverTime:
				return skillDamageData;
			default:
				Debug.LogError ("Missing Damage Type");
				break;
			}

			skillDamageData.critDamage = currentStats.CritDamage;
			skillDamageData.critRate = currentStats.CritRate;

			return skillDamageData;
		}

		/// <summary>
		/// Copies only crit rate and crit damage, leaving the value and type untouched.
		/// </summary>
		public SSkillDamages GetCritDamageStruct (SSkillDamages skillDamageData)
		{
			skillDamageData.critDamage = currentStats.CritDamage;
			skillDamageData.critRate = currentStats.CritRate;

			return skillDamageData;
		}

		/// <summary>
		/// Reduces a cooldown by the reduction fraction: 10 with 0.25 gives 7.5.
		/// </summary>
		public float GetCooldownRedutionStat (float skillCooldownData)
		{
			skillCooldownData -= skillCooldownData * currentStats.CoolDownReduction;
			return skillCooldownData;
		}

		/// <summary>
		/// Adds value to one live stat. With Rate the value is first multiplied by the baseline, so
		/// 0.2 on a baseline move speed of 5 adds 1. Buffs, debuffs and damage all write live stats
		/// through here, and it fires the stats-changed event for everything except health.
		/// </summary>
		public virtual void ChangeStatsByAffecter (ECharacterStat stat, float value,
		                                           ValueType modiType = ValueType.Definition)
		{
			switch (stat) {
			case ECharacterStat.CurrentMaxHealth:
			case ECharacterStat.OriginMaxHealth:
				return;
			// Health is clamped to the range 0 to baseline health and fires the health-changed
			// event instead of the stats event. For example, 950 + 100 with a baseline of 1000
			// ends at 1000.
			case ECharacterStat.Health:
				if (modiType == ValueType.Rate) {
					value *= originStats.Health;
				}
				currentStats.Health = Mathf.Clamp (currentStats.Health + (int)value, 0, originStats.Health);
				InvokeHealthChanged ();
				return;
			case ECharacterStat.Armor:
				if (modiType == ValueType.Rate) {
					value *= originStats.Armor;
				}
				currentStats.Armor += value;
				break;
			case ECharacterStat.MoveSpeed:
				if (modiType == ValueType.Rate) {
					value *= originStats.MoveventSpeed;
				}
				currentStats.MoveventSpeed += value;
				break;
			case ECharacterStat.MagicResist:
				if (modiType == ValueType.Rate) {
					value *= originStats.MagicResist;
				}
				currentStats.MagicResist += value;
				break;
			case ECharacterStat.PhysicDamages:
				if (modiType == ValueType.Rate) {
					value *= originStats.Damage;
				}
				currentStats.Damage += value;
				break;
			case ECharacterStat.MagicDamages:
				if (modiType == ValueType.Rate) {
					value *= originStats.MagicDamage;
				}
				currentStats.MagicDamage += value;
                break;
			case ECharacterStat.AttackSpeed:
				if (modiType == ValueType.Rate) {
					value *= originStats.AttackSpeed;
				}
				currentStats.AttackSpeed += value;
				
				break;
			case ECharacterStat.DebuffResist:
				if (modiType == ValueType.Rate) {
					value *= originStats.EffectReduction;
				}
				currentStats.EffectReduction += value;
				break;
			case ECharacterStat.Dodge:
				if (modiType == ValueType.Rate) {
					value *= originStats.DodgeRate;
				}
				currentStats.DodgeRate += value;
				break;
			case ECharacterStat.CritRate:
				if (modiType == ValueType.Rate) {
					value *= originStats.CritRate;
				}
				currentStats.CritRate += value;
				break;
			case ECharacterStat.CritDamage:
				if (modiType == ValueType.Rate) {
					value *= originStats.CritDamage;
				}
				currentStats.CritDamage += value;
				break;
			case ECharacterStat.HealthRegen:
                    if (modiType == ValueType.Rate)
                    {
					value *= originStats.HealthRegen;

				}
				currentStats.HealthRegen += value;
				break;
			// Only a negative value clears the flag; GetBuffs is what sets it.
			case ECharacterStat.CompleteMagicResist:
                    if (value < 0)
				{
					isCompleteMagicResist = false;
				}
				break;
			case ECharacterStat.CompletePhysicResist:
                    if (value < 0)
				{
					isCompletePhysicResist = false;
				}
				break;
			case ECharacterStat.SelfHealingEffective:
                    if (modiType == ValueType.Rate)
                    {
					value *= originStats.SelfHealingEffective;
				}
				currentStats.SelfHealingEffective += value;
				break;
			default:
				Debug.LogError ("Missing CharacterStat Type!!! " + stat);
				break;
			}

			InvokeStatsChangeEvent (stat);
		}

		/// <summary>
		/// Scales by the live physical multiplier and floors at 1, so 100 with 0.6 gives 60 and any
		/// hit deals at least 1.
		/// </summary>
		protected virtual float PhysicDamageTaken (float physicDamage)
		{
			float realTakenDamage = physicDamage * currentStats.PhysicMultiplier;
			return realTakenDamage > 1 ? realTakenDamage : 1;
		}

		protected virtual float TrueDamageTaken (float trueDamage)
		{
			return trueDamage > 1 ? trueDamage : 1;
		}

		/// <summary>
		/// Magic resist is a fraction: 100 damage with 0.3 resist gives 70, floored at 1.
		/// </summary>
		protected virtual float MagicDamageTaken (float magicDamage)
		{
			float realTakenDamage = magicDamage * (1 - currentStats.MagicResist);
			return realTakenDamage > 1 ? realTakenDamage : 1;
		}

		/// <summary>
		/// Multiplies and truncates: 60 with crit damage 1.5 gives 90.
		/// </summary>
		protected int TakenDamageOnCrit (float nonCritDamage, float critDamage)
		{
			return (int)(nonCritDamage * critDamage);
		}

		/// <summary>
		/// Sends a share of the damage back as Reflection type: 90 with a rate of 0.1 sends 9. When
		/// the source is a StatsManager, Reflection takes the direct branch of GetDamaged, which
		/// never reflects, so two reflectors cannot bounce damage back and forth.
		/// </summary>
		protected void ReflectTakenDamage (float realReceivedDamage, ISkillAffectReceiver source)
		{
			if (currentStats.ReflectionRate == 0) {
				return;
			}

			SSkillDamages skillDamages = new SSkillDamages ();
			skillDamages.type = DamagesType.Reflection;
			skillDamages.value = realReceivedDamage * currentStats.ReflectionRate;

			source.GetDamaged (skillDamages);
		}

		/// <summary>
		/// The early return on zero health keeps a death from being reported twice. Damage is
		/// truncated to int and subtracted through ChangeStatsByAffecter, which clamps at 0;
		/// reaching 0 fires the last-hit event and cancels a pending timed KillSelf.
		/// </summary>
		protected virtual void MinusHealth (float realTakenDamage)
		{
			if (currentStats.Health == 0) {
				return;
			}

			ChangeStatsByAffecter (ECharacterStat.Health, -(int)realTakenDamage, ValueType.Definition);
	

			if (currentStats.Health <= 0) {
				currentStats.Health = 0;
				OnRunOutOfHeal ();
				CancelInvoke("KillSelf");
			}
		}

		/// <summary>
		/// Passes this character, the last attacker and the last skill to the gameplay manager;
		/// lastImpacter may still hold a value from an earlier hit.
		/// </summary>
		protected virtual void OnRunOutOfHeal ()
		{

            GameplayManager.DispatchLastHitEvent(this, lastImpacter, lastSkillImpacter);
		}

		/// <summary>
		/// Restores live stats from the baseline so a reused character starts fresh.
		/// </summary>
		public virtual void DoStuffOnSpawned ()
		{
			CurrentStats = originStats;
		}

		#endregion

		#region IRecevier

		/// <summary>
		/// Resolves a buff to a flat amount. Rate values are scaled by the baseline, then clamped
		/// so the live stat does not exceed its cap: with attack speed 1.8 and a cap of 2, a buff
		/// of 0.5 applies only 0.2. The applied amount is stored back into the buff as a Definition
		/// value before the buff goes to buffedManager.
		/// </summary>
		public virtual void GetBuffs (SStatEffect addedBuffs)
		{
			float effectValue = addedBuffs.value;
			switch (addedBuffs.stat) {
			// Healing scales by self-healing effectiveness: 0.1 of 1000 baseline health at 1.5
			// heals 150. The case returns early, so heals are never tracked by buffedManager.
			case ECharacterStat.Health:
				if (addedBuffs.valueType == ValueType.Rate) {
					effectValue = addedBuffs.value * originStats.Health;
				}
				effectValue *= currentStats.SelfHealingEffective;
				ChangeStatsByAffecter (ECharacterStat.Health, effectValue, ValueType.Definition);
                    ShowHealthText(CommonStaticFields.healingText, (int)effectValue, TextHealthHeight);
		
				ShowHealingFx ();
				return;
			case ECharacterStat.Armor:
				if (addedBuffs.valueType == ValueType.Rate) {
					effectValue = addedBuffs.value * originStats.Armor;
				}
                    
				break;
			case ECharacterStat.MagicResist:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.MagicResist;
				}
                    if (currentStats.MagicResist + effectValue > gameConfig.MaxMagicResist)
                    {
					effectValue = gameConfig.MaxMagicResist - currentStats.MagicResist;
				}
				break;
			case ECharacterStat.PhysicDamages:
				if (addedBuffs.valueType == ValueType.Rate) {
					effectValue = addedBuffs.value * originStats.Damage;
				}
                    break;
			case ECharacterStat.MagicDamages:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.MagicDamage;
				}
                    if (currentStats.MagicDamage + effectValue > gameConfig.MaxMagicDamage)
                    {
					effectValue = gameConfig.MaxMagicDamage - currentStats.MagicDamage;
				}
                    break;
			case ECharacterStat.AttackSpeed:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.AttackSpeed;
				}
                    if (currentStats.AttackSpeed + effectValue > gameConfig.MaxAtkSpeed)
                    {
					effectValue = gameConfig.MaxAtkSpeed - currentStats.AttackSpeed;
				}
                    break;
			case ECharacterStat.DebuffResist:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.EffectReduction;
				}
                    // Debuff resist and crit rate are fractions capped at 1.
                    if (currentStats.EffectReduction + effectValue > 1)
                    {
					effectValue = 1 - currentStats.EffectReduction;
				}
				break;
			case ECharacterStat.CritDamage:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.CritDamage;
				}
				break;
			case ECharacterStat.CritRate:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.CritRate;
				}
                    if (currentStats.CritRate + effectValue > 1)
                    {
					effectValue = 1 - currentStats.CritRate;
				}
				break;
			case ECharacterStat.MoveSpeed:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.MoveventSpeed;
				}
                    if (currentStats.MoveventSpeed + effectValue > gameConfig.MaxMoveSpeed)
                    {
					effectValue = gameConfig.MaxMoveSpeed - currentStats.MoveventSpeed;
				}
				break;
			case ECharacterStat.Dodge:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.DodgeRate;
				}
                    if (currentStats.DodgeRate + effectValue > gameConfig.MaxDodgeRate)
                    {
					effectValue = gameConfig.MaxDodgeRate - currentStats.DodgeRate;
				}
				break;
			case ECharacterStat.HealthRegen:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.HealthRegen;
				}
				break;
			// Sets the flag; the buff value then goes through ChangeStatsByAffecter, which clears
			// the flag only for negative values.
			case ECharacterStat.CompleteMagicResist:
				isCompleteMagicResist = true;
				break;
			case ECharacterStat.CompletePhysicResist:
				isCompletePhysicResist = true;
				break;
			case ECharacterStat.SelfHealingEffective:
                    if (addedBuffs.valueType == ValueType.Rate)
                    {
					effectValue = addedBuffs.value * originStats.SelfHealingEffective;
				}
                    if (currentStats.SelfHealingEffective + effectValue > gameConfig.MaxSelfHealingEffective)
                    {
					effectValue = gameConfig.MaxSelfHealingEffective - currentStats.SelfHealingEffective;
				}
				break;
			default:
				Debug.LogError (addedBuffs.stat + " Missing Stat Type!!!");
				break;
			}

			addedBuffs.valueType = ValueType.Definition;
			addedBuffs.value = effectValue;

			ChangeStatsByAffecter (addedBuffs.stat, effectValue); 
			buffedManager.AddMoreBuffs (addedBuffs);
		}

		/// <summary>
		/// Does nothing when IsEffectResist holds, and duration shrinks by the reduction fraction
		/// (4 s at 0.25 lasts 3 s). The debuff value is a positive amount, clamped wherever a floor
		/// applies. That amount is subtracted from the live stat and stored in the debuff for
		/// debuffedManager.
		/// </summary>
		public virtual void GetDebuffs (SStatEffect takenDebuffs)
		{
			if (IsEffectResist) {
				return;
			}

			takenDebuffs.duration -= currentStats.EffectReduction * takenDebuffs.duration;
			float effectValue = takenDebuffs.value;

			switch (takenDebuffs.stat) {
			// Health debuffs apply the value with its given sign rather than subtracting it, and
			// they are not tracked.
			case ECharacterStat.Health:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.Health;
				}
				ChangeStatsByAffecter (ECharacterStat.Health, effectValue, ValueType.Definition);
					ShowHealthText(CommonStaticFields.healingText, (int)effectValue, TextHealthHeight);
				return;
			case ECharacterStat.Armor:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.Armor;
				}
				break;
			case ECharacterStat.MagicResist:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.MagicResist;
				}
				break;
			case ECharacterStat.PhysicDamages:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.Damage;
				}
				// Physical damage never drops below 1: at 10 current damage, a debuff of 15 is cut
				// to 9.
				if (currentStats.Damage - effectValue < 1) {
					effectValue = currentStats.Damage - 1;
				}
				break;
			case ECharacterStat.MagicDamages:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.MagicDamage;
				}
				break;
			case ECharacterStat.AttackSpeed:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.AttackSpeed;
				}
				// Attack speed, and move speed below, are held at their configured minimum in the
				// same way.
				if (currentStats.AttackSpeed - effectValue < gameConfig.MinAtkSpeed) {
					effectValue = currentStats.AttackSpeed - gameConfig.MinAtkSpeed;
				}
				break;
			case ECharacterStat.DebuffResist:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.EffectReduction;
				}
				break;
			case ECharacterStat.CritDamage:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.CritDamage;
				}
				break;
			case ECharacterStat.CritRate:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.CritRate;
				}
				break;
			case ECharacterStat.MoveSpeed:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.MoveventSpeed;
				}
				if (currentStats.MoveventSpeed - effectValue < gameConfig.MinMoveSpeed) {
					effectValue = currentStats.MoveventSpeed - gameConfig.MinMoveSpeed;
				}
				break;
			case ECharacterStat.Dodge:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.DodgeRate;
				}
				break;
			case ECharacterStat.SelfHealingEffective:
				if (takenDebuffs.valueType == ValueType.Rate) {
					effectValue = takenDebuffs.value * originStats.SelfHealingEffective;
				}
				if (currentStats.SelfHealingEffective - effectValue < gameConfig.MinSelfHealingEffective) {
					effectValue = currentStats.SelfHealingEffective - gameConfig.MinSelfHealingEffective;
				}
				break;
			default:
				Debug.LogError (takenDebuffs.stat + " Missing Stat Type!!!");
				break;
			}
			// The value is negated so it subtracts; the stored value is the amount actually
			// removed after clamping.
			takenDebuffs.valueType = ValueType.Definition;
			ChangeStatsByAffecter (takenDebuffs.stat, -effectValue); 
			takenDebuffs.value = effectValue;
			debuffedManager.AddMoreDebuffs (takenDebuffs);
		}

		/// <summary>
		/// Dead characters ignore hits. Only base attacks can be dodged, and a dodge shows a zero
		/// text and skips everything else, including recording the attacker.
		/// </summary>
		public virtual void GetDamaged (SSkillDamages structDamages)
		{
			if (currentStats.Health == 0) {
				return;
			}

			if (CommonStaticFields.IsGetRandom01Result (currentStats.DodgeRate) &&
                        structDamages.isBaseAttack)
			{
				ShowHealthText (0, 0, TextHealthHeight);
				return;
			}

			// Recorded before the damage is resolved so the last-hit event can name the killer.
			lastImpacter = structDamages.characterSource;
			lastSkillImpacter = structDamages.skillSource;
			float realTakenDamage = 0;
			bool isCrit = false;

			switch (structDamages.type) {
			case DamagesType.Physic:
                    // Complete resist reduces the hit to 1, with no crit, no reflection and no
                    // report to the skill.
                    if (isCompletePhysicResist)
                    {
					realTakenDamage = 1;
				} else {
					realTakenDamage = PhysicDamageTaken (structDamages.value);
					// Crit chance and multiplier come from the struct, filled by
					// GetSkillDamageStruct or GetCritDamageStruct, not from this character's
					// stats.
					isCrit = CommonStaticFields.IsGetRandom01Result (structDamages.critRate);
					if (isCrit) {
						realTakenDamage = TakenDamageOnCrit (realTakenDamage,
                                                                 structDamages.critDamage);
					}
					if (structDamages.characterSource != null) {
						ReflectTakenDamage (realTakenDamage, 
						                    structDamages.characterSource);
                        }
                        // Tells the skill how much it actually dealt after resistance and crit.
                        if (structDamages.skillSource != null)
                        {
                            structDamages.skillSource.ReportTakenDamage(realTakenDamage);
					}
                    }
                    break;
			case DamagesType.Magic:
                    if (isCompleteMagicResist)
                    {
					realTakenDamage = 1;
				} else {
					realTakenDamage = MagicDamageTaken (structDamages.value);
					isCrit = CommonStaticFields.IsGetRandom01Result (structDamages.critRate);
					if (isCrit) {
						realTakenDamage = TakenDamageOnCrit (realTakenDamage,
                                                                 structDamages.critDamage);
					}
					if (structDamages.characterSource != null) {
						ReflectTakenDamage (realTakenDamage,
						                    structDamages.characterSource);
                        }
                        if (structDamages.skillSource != null)
                        {
                            structDamages.skillSource.ReportTakenDamage(realTakenDamage);
					}
                    }
                    break;
			// These types bypass resistance, the 1-damage floor, crits and reflection: the raw
			// value goes straight to MinusHealth and uses its own text style.
			case DamagesType.TrueDamage:
			case DamagesType.Reflection:
			case DamagesType.OverTime:
                    realTakenDamage = structDamages.value;
				MinusHealth (realTakenDamage);
					ShowHealthText(CommonStaticFields.trueHealthText, (int)realTakenDamage, TextHealthHeight);
				return;
			}
			// Text style 2 is used for a crit and style 1 for a normal hit.
			MinusHealth (realTakenDamage);
				ShowHealthText(isCrit ? CommonStaticFields.critHealthText : CommonStaticFields.normalHealthText, (int)realTakenDamage, TextHealthHeight);
		}

		/// <summary>
		/// Uses the same resist check and duration cut as GetDebuffs. Stun, freeze and charm go to
		/// the hard control list, the other listed effects go to the general bad-effect list, and
		/// None is ignored.
		/// </summary>
		public virtual void GetBadEffect (SBadEffect badEffect)
		{
			if (IsEffectResist) {
				return;
			}

			badEffect.duration -= currentStats.EffectReduction * badEffect.duration;

            switch (badEffect.effectType)
            {
				case EffectType.None:
					break;
			case EffectType.Stun:
			case EffectType.Freeze:
			case EffectType.Charm:
                    debuffedManager.AddHardCC(badEffect);
				break;
			case EffectType.Silent:
			case EffectType.MoveSlow:
					case EffectType.Poison:
					case EffectType.BuffsArmor:
					case EffectType.DebuffsArmor:
					case EffectType.AtkSpeedDown:
				case EffectType.DebuffsPhysicDamage:
				case EffectType.MoveSpeedUp:
				case EffectType.BuffsPhysicDamage:
					debuffedManager.AddBadEffect(badEffect);
				break;
				default:
					Debug.LogError(badEffect.effectType);
				break;
			}
		}

		public virtual void GetSkillRestartedCooldown ()
		{
			if (onForceRestartSkillCooldown != null) {
				onForceRestartSkillCooldown ();
			}
		}

		/// <summary>
		/// Turns the pull into a stun for the pull's stun duration. Unlike GetBadEffect, it does
		/// not check IsEffectResist or shorten the duration, and the push and knock handlers below
		/// work the same way.
		/// </summary>
		public virtual void GetPulled (SPullEffect pullStruct)
		{
			SBadEffect badEffect = new SBadEffect ();
			badEffect.effectType = EffectType.Stun;
			badEffect.duration = pullStruct.stunDuration;
			debuffedManager.AddHardCC (badEffect);
		}

		public virtual void GetPushed (SPushEffect pushStruct)
		{
			SBadEffect badEffect = new SBadEffect ();
			badEffect.effectType = EffectType.Stun;
			badEffect.duration = pushStruct.stunDuration;
			debuffedManager.AddHardCC (badEffect);
		}

		public virtual void GetKnocked (SKnockEffect knockedStruct)
		{
			SBadEffect badEffect = new SBadEffect ();
			badEffect.effectType = EffectType.Stun;
			badEffect.duration = knockedStruct.duration;
			debuffedManager.AddHardCC (badEffect);
		}

		/// <summary>
		/// Heals by a truncated share of the damage dealt: 200 at 0.15 heals 30, and results under
		/// 1 heal nothing. Unlike healing buffs, self-healing effectiveness is not applied.
		/// </summary>
		public virtual void StealLifeOnCausedDamage (float causedDamage)
		{
			int stealLifeNum = (int)(causedDamage * currentStats.LifeStealRate);
			if (stealLifeNum > 0) {
				ChangeStatsByAffecter (ECharacterStat.Health, stealLifeNum, ValueType.Definition);
				gameplayEffector.TextMesh.ShowTextHealing (stealLifeNum, trans.position, TextHealthHeight);
			}
		}

		public virtual void ShowMeleeHitFx ()
		{
			gameplayEffector.ShowMeleeHitFx (trans.position, new Vector2 (0, 1));
		}

		public virtual void ShowHealingFx ()
		{
			gameplayEffector.ShowHealingFx (trans.position, new Vector2 (0, 1));
		}

		public virtual void ShowFx (GameObject fxPrefab)
		{
			
		}

		public virtual ECharacterType CharacterType {
			get {
				return characterType;
			}
		}

		#endregion

		/// <summary>
		/// Live health over baseline health: 300 of 1000 gives 0.3.
		/// </summary>
		public float GetHealthRate ()
		{
			return currentStats.Health * 1f / originStats.Health;
		}

		/// <summary>
		/// Deals a fraction of baseline health as true damage with a floor of 1: 0.05 of 2000 deals
		/// 100.
		/// </summary>
		public void GetDamageOnHealthRate (float damageOnHealthRate)
		{
			float realTakenDamage = TrueDamageTaken (damageOnHealthRate * originStats.Health);
			MinusHealth (realTakenDamage);
				ShowHealthText(CommonStaticFields.trueHealthText, (int)realTakenDamage, TextHealthHeight);
		}

		#region Event System

		/// <summary>
		/// Shared by all instances and starts as an empty lambda, so it can be invoked without a
		/// null check. Subscribers receive the transform, text style, value and height.
		/// </summary>
		public static OnCharacterHealthText OnCharacterHealthText = (t, h, v, y) => {};

		protected virtual void ShowHealthText (int healthType, int value, float offsetY)
		{
			OnCharacterHealthText (trans, healthType, value, offsetY);
		}

		/// <summary>
		/// Called by name through Invoke from GetBaseStats; deals exactly the current health, so
		/// death takes the normal path through MinusHealth.
		/// </summary>
		void KillSelf ()
		{
			MinusHealth (currentStats.Health);
		}

		#endregion
	}
}
