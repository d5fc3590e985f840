/*
 * Rains a number of beam strikes at random points around a spot in front of the hero, spread
 * evenly over the skill duration. It does not compute its own damage: LunaLucentBeam pushes its
 * computed damage in through GetDamageData, and each beam reports its hits back to AffectOnTarget.
 * ActivateTheFirstAffecter fixes the cast spot and starts a repeating invoke of FallABullet, which
 * casts one pooled beam per tick and cancels itself once the count runs out.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Gameplay
{
    public class LunaEclipse : HeroSkillDamage
    {
        public LunaEclipse() { } // Constructor mặc định

        [SerializeField]
        private SingleValueConfig durationData;
        [SerializeField]
        private SingleValueConfig bulletCountData;

        /// <summary>
        /// The beams are reused in rotation, so at most beamPool.Length strikes can be visible at
        /// once.
        /// </summary>
        [SerializeField]
        private LunaFxSkill13[] beamPool;

        [SerializeField]
        private float offsetX = 5;

        [SerializeField]
        private float radiusX = 4;

        [SerializeField]
        private float radiusY = 0.5f;

        [SerializeField]
        private float deltaY = 1;

        private int beamIndex = 0;

        private float duration = 5;
        private int bulletCount = 10;
        private float delayFallBullet;
        private int bulletLeft;

        private Vector3 castPosition;

        /// <summary>
        /// Advances before returning, so the first beam used is index 1. With three beams the order
        /// is 1, 2, 0, 1, and so on.
        /// </summary>
        private int BeamIndex
        {
            get
            {
                beamIndex = (beamIndex + 1) % beamPool.Length;
                return beamIndex;
            }
        }

        protected override void InitSkill()
        {
            base.InitSkill();
            foreach (var item in beamPool)
            {
                // Each beam is bound to this skill as its affecter and placed on the ally or enemy
                // attacker layer.
                item.InitFx(this, controller.isAlly);
            }
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            duration = durationData.GetIndexValue(level);
            bulletCount = (int)bulletCountData.GetIndexValue(level);
            // For example, a duration of 5 with 10 bullets drops one beam every 0.5 s.
            delayFallBullet = duration / bulletCount;
        }

        /// <summary>
        /// Only cooldown reduction is applied here; the damage values arrive later through
        /// GetDamageData.
        /// </summary>
        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        /// <summary>
        /// Left empty because the damage is recomputed by LunaLucentBeam and pushed in, not derived
        /// from this skill's stats.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
          
        }

        /// <summary>
        /// Copies the damage computed by another skill and re-tags its sources, so hits are
        /// credited to this skill and this hero.
        /// </summary>
        public void GetDamageData(SSkillDamages damageData)
        {
            skillDamages = damageData;
            skillDamages.skillSource = this;
            skillDamages.characterSource = components.HeroStatsManager;
        }

        public override void OnTriggerSkill()
        {
            if(!IsAvailable())
            {
                return;
            }
           if(controller.isAutoMode)
            {
                FlipRotationOnCast();
            }

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();           
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);           
        }

        /// <summary>
        /// Converts the damage gathered so far into life steal and resets the total. Each finished
        /// beam calls this.
        /// </summary>
        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        public override void ActivateTheFirstAffecter()
        {
            bulletLeft = bulletCount;

            // The offset is multiplied by the scale's x value rather than its sign, so the scale's
            // size also shifts the spot. At scale -1 with offsetX 5, the spot is 5 units to the
            // left.
            castPosition = new Vector3(trans.position.x + trans.localScale.x * offsetX, trans.position.y);

            // The first beam falls immediately and the rest follow every delayFallBullet seconds.
            InvokeRepeating("FallABullet", 0f, delayFallBullet);
        }

        void FallABullet()
        {
            if (bulletLeft > 0)
            {
                // A random point within ±radiusX horizontally and ±radiusY vertically of the cast
                // spot.
                Vector3 position = new Vector3(castPosition.x + Random.Range(-radiusX, radiusX), castPosition.y + Random.Range(-radiusY, radiusY));

                beamPool[BeamIndex].CastAtPosition(position);
                bulletLeft--;
                SoundManager.PlaySound(mainSoundFx);
            }
            else
            {
                // This runs on the tick after the last beam, so n bullets take n + 1 invokes.
                CancelInvoke("FallABullet");
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Stops pending strikes before the beams are reparented under the hero.
            CancelInvoke("FallABullet");
            foreach (var item in beamPool)
            {
                item.transform.SetParent(transform);
            }
        }
    }
}
