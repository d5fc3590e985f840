/*
 * Keeps a character's original and current stats and turns incoming SSkillDamages into health
 * loss. It handles dodge, resistances, crits, damage reflection and a floating damage text. Health
 * changes and stat changes are reported through OnHealthChanged and OnStatValueChanged, and
 * reaching zero health raises OnCharacterDead once. It listens to the gameplay manager's game
 * events from Start until death or KillSelf and kills itself when its side loses.
 * GetSkillDamageStruct is the attacker-side step that adds this character's damage and crit stats
 * before the target runs GetDamaged.
 */
using System;
using UnityEngine;

namespace Gameplay.Combat
{
    public class StatManager : MonoBehaviour, IStatComponent
    {
        /// <summary>
        /// Static event shared by all characters, used to show damage, miss and crit numbers; the
        /// empty delegate allows invoking with no subscribers.
        /// </summary>
        public static OnCharacterHealthText OnCharacterHealthText = delegate(ICharacter icharacter, int type, int health, float offsetY) { };

        protected ICharacter character;

        [SerializeField] protected CharacterBaseStats originalStats;
        [SerializeField] protected CharacterBaseStats currentStats;

        public virtual ECharacterType CharacterType
        {
            get { return character.CharacterType; }
        }

        public virtual bool IsAlly
        {
            get { return character.IsAlly; }
        }

        public virtual Transform Trans
        {
            get { return character.Transform; }
        }

        public Action OnCharacterDead { get; set; }
        public Action<float> OnHealthChanged { get; set; }
        public Action<ECharacterStat> OnStatValueChanged { get; set; }

        [SerializeField] protected bool isCompletePhysicResist;
        [SerializeField] protected bool isCompleteMagicResist;

        /// <summary>
        /// Method name passed to Invoke and CancelInvoke for the timed self-kill.
        /// </summary>
        string killSelf = "KillSelf";

        [SerializeField] private float offsetHealthText = 4f;
        private int indexHealthText = -1;
        /// <summary>
        /// Each read moves to the next of five heights so texts shown close together don't overlap.
        /// With offset 4, reads give 4, 4.3, 4.6, 4.9, 5.2 and then 4 again.
        /// </summary>
        protected float TextHealthHeight
        {
            get
            {
                indexHealthText = (indexHealthText + 1) % 5;
                return offsetHealthText + indexHealthText * 0.3f;
            }
        }
        
        public CharacterBaseStats OriginalStats
        {
            get
            {
                return originalStats;
            }
            set
            {
                originalStats = value;
                originalStats.UpdatePhysicMultiplier();
            }
        }

        public virtual CharacterBaseStats CurrentStats
        {
            get
            {
                return currentStats;
            }
            // The two zero-valued Rate changes leave both speeds as they are but raise
            // OnStatValueChanged for each, so listeners refresh after the stats are replaced.
            set
            {
                currentStats = value;
                currentStats.UpdatePhysicMultiplier();
                
                ChangeStatsByAffecter(ECharacterStat.AttackSpeed, 0, ValueType.Rate);
                ChangeStatsByAffecter(ECharacterStat.MoveSpeed, 0, ValueType.Rate);
            }
        }
        
        public virtual void OnInitComponent(ICharacter characteManager)
        {
            character = characteManager;
        }

        public virtual float GetHealthRate()
        {
            // Example: 250 of 1000 gives 0.25. An original health of 0 makes the float division
            // give NaN or infinity rather than throw.
            return (float) currentStats.Health / (float) originalStats.Health;
        }

        public virtual void GetDamageOnHealthRate(float damageOnHealthRate)
        {
        }

        public virtual void OnAwakeComponent()
        {
        }

        public virtual void OnEnableComponent()
        {
        }

        public virtual void OnStartComponent()
        {
            // Unsubscribed again in KillSelf and on death in MinusHealth.
            GameplayComponentCacher.Instance.GameplayManager.gameEvent += GameplayManagerOnGameEvent;
        }

        protected virtual void GameplayManagerOnGameEvent(EGameplayEvents gameEvent)
        {
            // Ignored after game over. Start does nothing, AllyWin kills every non-ally, AllyLose
            // kills every ally, and any other value throws.
            if (GameplayManager.isGameOver) return;
            switch (gameEvent)
            {
                case EGameplayEvents.Start:
                    break;
                case EGameplayEvents.AllyWin:
                    if (IsAlly == false)
                    {
                        KillSelf();
                    }
                    break;
                case EGameplayEvents.AllyLose:
                    if (IsAlly)
                    {
                        KillSelf();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("gameEvent", gameEvent, null);
            }
        }
        

        public virtual void OnUpdateComponent(float deltaTime)
        {
        }

        public virtual void OnDisableComponent()
        {
        }

        public virtual void GetDamaged(SSkillDamages structDamages)
        {
            // Already-dead targets ignore all damage.
            if (currentStats.Health <= 0)
            {
                return;
            }

            //Miss chance
            if (CommonStaticFields.IsGetRandom01Result(currentStats.DodgeRate) && structDamages.isBaseAttack)
            {
                ShowHealthText(CommonStaticFields.missHealthText, 0, TextHealthHeight);
                return;
            }

            float realTakenDamage = 0;
            bool isCrit = false;

            switch (structDamages.type)
            {
                case DamagesType.Physic:
                    // Physic crit is rolled before the resist check, so a fully resistant target
                    // still shows crit text for its 1 damage.
                    isCrit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                    if (isCompletePhysicResist)
                    {
                        // Full resistance sets damage to 1 and skips reflection and the damage
                        // report.
                        realTakenDamage = 1;
                    }
                    else
                    {
                        // Example: value 100 with PhysicMultiplier 0.6 gives 60; a crit at 1.5
                        // gives 90. Reflection and the skill report both use the post-crit amount.
                        realTakenDamage = PhysicDamageTaken(structDamages.value);
                        // important: decide CAUSED DAMAGE at first, then TAKEN DAMAGE (here)
                        if (isCrit)
                        {
                            realTakenDamage = TakenDamageOnCrit(realTakenDamage, structDamages.critDamage);
                        }
                        
                        if (structDamages.characterSource != null)
                        {
                            ReflectTakenDamage(realTakenDamage, structDamages.characterSource);
                        }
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
                    }
                    else
                    {
                        realTakenDamage = MagicDamageTaken(structDamages.value);
                        
                        // Unlike physic, the magic crit is rolled only when not fully resisted, so
                        // resisted magic always shows normal text.
                        isCrit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                        if (isCrit)
                        {
                            realTakenDamage = TakenDamageOnCrit(realTakenDamage, structDamages.critDamage);
                        }
                        if (structDamages.characterSource != null)
                        {
                            ReflectTakenDamage(realTakenDamage, structDamages.characterSource);
                        }
                        if (structDamages.skillSource != null)
                        {
                            structDamages.skillSource.ReportTakenDamage(realTakenDamage);
                        }
                    }

                    break;
                case DamagesType.TrueDamage:
                    // True, reflection and over-time damage skip resistance, the minimum of 1,
                    // crit and reflection, and show the true-damage text. Reflection not being
                    // reflected again is what stops two reflecting characters from bouncing damage
                    // back and forth.
                    realTakenDamage = structDamages.value;
                    MinusHealth(realTakenDamage);
                    ShowHealthText(CommonStaticFields.trueHealthText, (int) realTakenDamage, TextHealthHeight);
                    return;
                case DamagesType.Reflection:
                    realTakenDamage = structDamages.value;
                    MinusHealth(realTakenDamage);
                    ShowHealthText(CommonStaticFields.trueHealthText, (int) realTakenDamage, TextHealthHeight);
                    return;
                case DamagesType.OverTime:
                    realTakenDamage = structDamages.value;
                    MinusHealth(realTakenDamage);
                    ShowHealthText(CommonStaticFields.trueHealthText, (int) realTakenDamage, TextHealthHeight);
                    return;
                default:
                    break;
            }

            // An unlisted type reaches this with 0 damage and shows a normal 0.
            MinusHealth(realTakenDamage);
            ShowHealthText(isCrit ? CommonStaticFields.critHealthText : CommonStaticFields.normalHealthText, (int) realTakenDamage, TextHealthHeight);
        }

        public virtual void GetBuffs(SStatEffect buffs)
        {
        }

        public virtual void GetDebuffs(SStatEffect debuffs)
        {
        }

        public virtual void GetBadEffect(SBadEffect badEffect)
        {
        }

        public virtual void GetPulled(SPullEffect pullStruct)
        {
        }

        public virtual void GetPushed(SPushEffect pushStruct)
        {
        }

        public virtual void GetKnocked(SKnockEffect knockedStruct)
        {
        }

        public virtual void GetSkillRestartedCooldown()
        {
        }

        public virtual void StealLifeOnCausedDamage(float causedDamage)
        {
        }

        public virtual void ShowMeleeHitFx()
        {
        }

        /// <summary>
        /// A timeLife of 0 or less, such as the default -1, sets no timer; a positive value kills
        /// the character after that many seconds unless it dies first.
        /// </summary>
        public virtual void GetBaseStats(CharacterBaseStats baseStats, float timeLife = -1)
        {
            OriginalStats = baseStats;
            CurrentStats = originalStats;

            if (timeLife > 0) // timer for temporary spawn
            {
                Invoke(killSelf, timeLife);
            }
        }

        /// <summary>
        /// Attacker-side step: physic adds this character's flat Damage and magic scales by 1 plus
        /// MagicDamage, so 50 with 0.2 becomes 60. Both then carry this character's crit rate and
        /// crit damage, read by the target in GetDamaged.
        /// </summary>
        public SSkillDamages GetSkillDamageStruct(SSkillDamages originalDamage)
        {
            switch (originalDamage.type)
            {
                case DamagesType.Physic:
                    originalDamage.value += currentStats.Damage;
                    break;
                case DamagesType.Magic:
                    originalDamage.value *= (1 + currentStats.MagicDamage);
                    break;
                case DamagesType.TrueDamage: case DamagesType.Reflection: case DamagesType.OverTime:
                    // These types keep their value and get no crit fields.
                    return originalDamage;
                default:
                    // An unknown type is logged and still receives crit fields.
                    Debug.LogError("Missing Damage Type");
                    break;
            }

            originalDamage.critDamage = currentStats.CritDamage;
            originalDamage.critRate = currentStats.CritRate;
            return originalDamage;
        }

        public virtual void OnCharacterSpawned()
        {
        }

        protected virtual void KillSelf()
        {
            // Removing all current health runs the normal death path in MinusHealth.
            MinusHealth(currentStats.Health);
            GameplayComponentCacher.Instance.GameplayManager.gameEvent -= GameplayManagerOnGameEvent;
        }

        protected virtual float PhysicDamageTaken(float physicDamage)
        {
            var damageTaken = physicDamage * currentStats.PhysicMultiplier;
            // Never less than 1: 0.5 becomes 1.
            return damageTaken > 1 ? damageTaken : 1;
        }

        protected virtual float TrueDamageTaken(float trueDamage)
        {
            return trueDamage > 1 ? trueDamage : 1;
        }

        protected virtual float MagicDamageTaken(float magicDamage)
        {
            var damageTaken = magicDamage * (1f - currentStats.MagicResist);
            return damageTaken > 1 ? damageTaken : 1;
        }

        protected virtual int TakenDamageOnCrit(float nonCritDamage, float critDamage)
        {
            // Truncates to an int: 59.9 crit at 1.5 becomes 89.
            return (int) (nonCritDamage * critDamage);
        }

        protected virtual void MinusHealth(float realTakenDamage)
        {
            // Guards against a second death: once health is 0, further damage does nothing, so
            // OnCharacterDead fires once per life.
            if (currentStats.Health == 0)
            {
                return;
            }

            // The damage is truncated to an int, so 59.9 removes 59; the clamp in
            // ChangeStatsByAffecter keeps health at 0 or above.
            ChangeStatsByAffecter(ECharacterStat.Health, -(int) realTakenDamage);

            if (currentStats.Health <= 0)
            {
                currentStats.Health = 0;
                OnRunOutOfHeal();
                // Cancels any pending timed KillSelf and stops listening to game events before the
                // death event goes out.
                CancelInvoke(killSelf);
                GameplayComponentCacher.Instance.GameplayManager.gameEvent -= GameplayManagerOnGameEvent;
                OnCharacterDead();
            }
        }

        /// <summary>
        /// Definition adds value as given. Rate first multiplies it by the original stat: armor 20
        /// with Rate 0.5 adds 10. Every branch that breaks out of the switch raises
        /// OnStatValueChanged at the end, including the unknown-stat branch.
        /// </summary>
        public virtual void ChangeStatsByAffecter(ECharacterStat stat, float value, ValueType modiType = ValueType.Definition)
        {
            switch (stat)
            {
                case ECharacterStat.OriginMaxHealth:
                case ECharacterStat.CurrentMaxHealth:
                    // Max health cannot be changed here, and no event is raised.
                    return;
                case ECharacterStat.Health:
                    if (modiType == ValueType.Rate)
                    {
                        // Example: Rate -0.1 on 1000 original health gives -100.
                        value *= originalStats.Health; 
                    }
                    // Health stays between 0 and original health and raises only OnHealthChanged,
                    // not the stat event.
                    currentStats.Health = (int) Mathf.Clamp(currentStats.Health + (int) value, 0, originalStats.Health);
                    InvokeHealthChanged();
                    return;
                case ECharacterStat.Armor:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.Armor; 
                    }
                    currentStats.Armor += value;
                    break;
                case ECharacterStat.MoveSpeed:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.MoveventSpeed; 
                    }
                    currentStats.MoveventSpeed += value;
                    break;
                case ECharacterStat.MagicResist:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.MagicResist; 
                    }
                    currentStats.MagicResist += value;
                    break;
                case ECharacterStat.PhysicDamages:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.Damage; 
                    }
                    currentStats.Damage += value;
                    break;
                case ECharacterStat.MagicDamages:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.MagicDamage; 
                    }
                    currentStats.MagicDamage += value;
                    break;
                case ECharacterStat.AttackSpeed:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.AttackSpeed; 
                    }
                    currentStats.AttackSpeed += value;
                    break;
                case ECharacterStat.DebuffResist:
                    if (modiType == ValueType.Rate)
                    {
                        value *=  originalStats.EffectReduction; 
                    }
                    currentStats.EffectReduction += value;
                    break;
                case ECharacterStat.Dodge:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.DodgeRate; 
                    }
                    currentStats.DodgeRate += value;
                    break;
                case ECharacterStat.CritRate:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.CritRate; 
                    }
                    currentStats.CritRate += value;
                    break;
                case ECharacterStat.CritDamage:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.CritDamage; 
                    }
                    currentStats.CritDamage += value;
                    break;
                case ECharacterStat.HealthRegen:
                    if (modiType == ValueType.Rate)
                    {
                        value *= originalStats.HealthRegen; 
                    }
                    currentStats.HealthRegen += value;
                    break;
                case ECharacterStat.CompleteMagicResist:
                    // Only a negative value does anything: it turns the full resistance off. Zero
                    // or positive leaves the flag as it is.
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
                        value *= originalStats.SelfHealingEffective; 
                    }
                    currentStats.SelfHealingEffective += value;
                    break;
                default:
                    Debug.LogError("Missing CharacterStat Type!!! " + stat);
                    break;
            }

            InvokeStatsChangeEvent(stat);
        }

        protected virtual void OnRunOutOfHeal()
        {
        }

        protected virtual void InvokeStatsChangeEvent(ECharacterStat statChanged)
        {
            OnStatValueChanged?.Invoke(statChanged);
        }

        protected virtual void InvokeHealthChanged()
        {
            OnHealthChanged?.Invoke(GetHealthRate());
        }

        protected virtual void ReflectTakenDamage(float realReceivedDamage, ISkillAffectReceiver source)
        {
            // A zero rate sends nothing back.
            if (currentStats.ReflectionRate == 0)
            {
                return;
            }

            var reflectStruct = new SSkillDamages();
            reflectStruct.type = DamagesType.Reflection;
            // Example: 90 received at rate 0.2 sends 18 reflection damage to the source.
            reflectStruct.value = realReceivedDamage * currentStats.ReflectionRate;
            source.GetDamaged(reflectStruct);
        }
        
        protected virtual void ShowHealthText(int healthType, int value, float offsetY)
        {
            OnCharacterHealthText(character, healthType, value, offsetY);
        }
    }
}
