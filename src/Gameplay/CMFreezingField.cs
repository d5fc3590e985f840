/*
 * Rains pooled ice pieces at random spots around the hero until a fixed count is used up. Each hit
 * deals damage and slows the foe's move and attack speed. Level stats set the drop rate and the
 * total count, and activation starts a repeating timer that takes the next piece from a ring pool
 * and drops it. Each piece reports back when its hit ends, and the damage gathered by then is
 * turned into life steal and cleared. On death the timer and field sound stop and the pool is
 * pulled back under this object.
 */
namespace Gameplay {
    using System;
    using UnityEngine;
    using Common.Utilities;
    using GameConfigs;
    using DG.Tweening;
    using GameEvent;
    using Common;

    public class CMFreezingField : HeroSkillDamage{

        //config data
        [SerializeField]
        private SingleValueConfig skillDurationData;
        [SerializeField]
        private SingleValueConfig iceFallSpeedData;
        [SerializeField]
        private SingleValueConfig effectDurationData;
        [SerializeField]
        private SingleValueConfig atkSpeedDebuffData;
        [SerializeField]
        private SingleValueConfig moveSpeedDebuffData;

        [SerializeField]
        private SStatEffect moveSpeedDebuff = new SStatEffect();
        [SerializeField]
        private SStatEffect atkSpeedDebuff = new SStatEffect();

        [SerializeField]
        private int iceFallPerSecond= 5;
        [SerializeField]
        private float skillDuration;
        [SerializeField]
        private GameObject iceFreezePrefab;
        [SerializeField]
        private IceFreezeFall[] iceFreezePool;

        private int iceFreezeIndex;
        /// <summary>
        /// Advances before returning, so the first piece used is index 1 and the ring wraps from
        /// the last index back to 0. Every read moves the ring, so read it once per drop.
        /// </summary>
        public int IceFreezeIndex
        {
            get
            {
                iceFreezeIndex = (iceFreezeIndex + 1) % iceFreezePool.Length;
                return iceFreezeIndex;
            }
        }

        private int totalNumberOfIceFreeze;
        private int numberOfIceFreezeLeft;

        [SerializeField]
        private AudioSource asFreezeField;
        [SerializeField]
        private AudioSource asFallingIce;

        protected override void Start()
        {
            base.Start();

            InitPool();
        }

        /// <summary>
        /// Pool size is always 10 whatever the level. Pieces are created without a parent and are
        /// given this skill and the hero's side once, here.
        /// </summary>
        private void InitPool()
        {
            int iceFreezeFallPoolSize = 10;
            iceFreezePool = new IceFreezeFall[iceFreezeFallPoolSize];

            bool isAlly = controller.isAlly;
            for (int i = 0; i < iceFreezeFallPoolSize; i++)
            {
                GameObject obj = Instantiate(iceFreezePrefab);
                iceFreezePool[i] = obj.GetComponent<IceFreezeFall>();
                iceFreezePool[i].Init(this, isAlly);
            }
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            float effectDuration = effectDurationData.GetIndexValue(level);
            moveSpeedDebuff.duration = effectDuration;
            atkSpeedDebuff.duration = effectDuration;
            moveSpeedDebuff.value = moveSpeedDebuffData.GetIndexValue(level);
            atkSpeedDebuff.value = atkSpeedDebuffData.GetIndexValue(level);

            skillDuration = skillDurationData.GetIndexValue(level);
            iceFallPerSecond = (int) iceFallSpeedData.GetIndexValue(level);

            // Total pieces is the drop rate times the skill duration, truncated: 5 per second
            // over 1.5 seconds gives 7.
            totalNumberOfIceFreeze = (int) (iceFallPerSecond * skillDuration);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                    if (skillDamages.type == DamagesType.Physic)
                    {
                        // Rebuilds from the raw config value before applying stats, so modifiers
                        // act on the base value and do not stack on the previous result.
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }
                    break;
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // Crit changes are applied to the current struct, not to one rebuilt from
                    // config.
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
                case ECharacterStat.Cooldown:
                    cooldown = cooldownData.GetIndexValue(skillLevel);
                    cooldown = statManager.GetCooldownRedutionStat(cooldown);
                    break;
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetDebuffs(moveSpeedDebuff);
            affectReceiver.GetDebuffs(atkSpeedDebuff);

            affectReceiver.ShowMeleeHitFx();
        }

        public override void ActivateTheFirstAffecter()
        {
            numberOfIceFreezeLeft = totalNumberOfIceFreeze;
            // The interval is 1/rate seconds, so at 5 per second a piece drops every 0.2 s, and
            // the first drops at once.
            InvokeRepeating("FallAIceFreeze", 0, 1f / iceFallPerSecond);
            SoundManager.PlaySound(asFreezeField);
        }

        public override void OnFinishCausingDamage()
        {
            // Steals only when damage was gathered since the last reset, then zeroes the total so
            // the same damage is never stolen twice.
            if(totalCausedDamage > 0){
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
            }
        }

        void FallAIceFreeze(){
            // A random spot within horizontalRange to the left or right of the hero, and up to one
            // unit above or below it.
            var spawnPos = new Vector3(trans.position.x + UnityEngine.Random.Range(-horizontalRange, horizontalRange), trans.position.y + UnityEngine.Random.Range(-1.0f, 1.0f));
            iceFreezePool[IceFreezeIndex].FallAtPosition(spawnPos);
            
            numberOfIceFreezeLeft--;

            // Plays the falling sound on every (rate/4 + 1)th piece. At 5 per second the divisor
            // is 5/4 + 1 = 2, so with 10 pieces the sound plays as the count reaches 8, 6, 4, 2
            // and 0.
            if(numberOfIceFreezeLeft % (iceFallPerSecond / 4 + 1) == 0){
                SoundManager.PlaySound(asFallingIce);
            }

            // Reaching zero ends the drops and the field sound; pieces already falling finish on
            // their own timers.
            if(numberOfIceFreezeLeft == 0){
                CancelInvoke("FallAIceFreeze");
                SoundManager.StopSound(asFreezeField);
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            CancelInvoke("FallAIceFreeze");
            SoundManager.StopSound(asFreezeField);

            // Reparents the detached pieces so they follow this object's lifetime again.
            foreach (var skill in iceFreezePool)
            {
                skill.transform.SetParent(this.transform);
            }
        }
        
    }
}
