/*
 * Casts a skill that drops three soul explosions in a row ahead of the caster, each hitting harder
 * than the last. OnTriggerSkill records the cast position and facing, then a coroutine tells each
 * ExplosionSoul to explode at its own offset, spaced by delayExplose. Each soul calls back
 * ActiveAffacter with its index before enabling its hit area, which rescales currentDamages by
 * that index's factor. AffectOnTarget applies whatever currentDamages holds at contact time. The
 * souls are unparented in Start and put back under this skill when the character dies.
 */
using System.Collections;
using Gameplay.ShadowFiend;
using UnityEngine;

namespace Gameplay
{
    public class SFExplosionSouls : HeroSkillDamage
    {
        #region Important Params
        private int currentIndex;

        [SerializeField]
        private float delayExplose = 0.7f;

        [SerializeField]
        private float[] damageFactor = {1, 1.2f, 1.5f};

        private Vector3 dropPosition;

        [SerializeField]
        private int firstOffset;

        [SerializeField]
        private int secondOffset;

        [SerializeField]
        private int thirdOffset;

        /// <summary>
        /// Holds +1 or -1 from the caster's horizontal scale at cast time, so the offsets point the
        /// way the caster faces.
        /// </summary>
        private int signX;
        [SerializeField]
        private ExplosionSoul explosionSoul1, explosionSoul2, explosionSoul3;
        #endregion

        #region Cache Variable

        private float currentFactor;
        private SSkillDamages currentDamages = new SSkillDamages();
        #endregion

        #region Override Methods
        protected override void Start()
        {
            base.Start();

            explosionSoul1.Init(this, null, controller.isAlly, 0);
            explosionSoul2.Init(this, null, controller.isAlly, 1);
            explosionSoul3.Init(this, null, controller.isAlly, 2);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }

            if (controller.isAutoMode)
            {
                FlipRotationOnCast();
            }

            controller.ToCastingState(this);
            StartCooldown();
            SetAnimation();
            currentIndex = 0;
            // Position and facing are frozen here so the later drops stay in line even if the
            // caster moves or turns while the coroutine runs.
            dropPosition = trans.position;
            currentDamages = skillDamages;
            signX = (int)Mathf.Sign(trans.localScale.x);
            StartCoroutine(DoDropSouls());
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(currentDamages);
        }

        protected override void SetAnimation()
        {
            var trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, false);
            trackEntry.Event += EntryAtk_Event;
        }

        /// <summary>
        /// Left empty because hits come from the souls' own hit areas, not from the caster.
        /// </summary>
        public override void ActivateTheFirstAffecter()
        {
        }

        /// <summary>
        /// With dropPosition x = 0, signX = -1 and offsets 2, 4 and 6, the souls burst at x = -2,
        /// -4 and -6 at 0, 0.7 and 1.4 seconds with the default delay.
        /// </summary>
        private IEnumerator DoDropSouls()
        {
            explosionSoul1.Explose(dropPosition + signX * Vector3.right * firstOffset);
            yield return CommonStaticFields.WaitForSeconds(delayExplose);
            explosionSoul2.Explose(dropPosition + signX * Vector3.right * secondOffset);
            yield return CommonStaticFields.WaitForSeconds(delayExplose);
            explosionSoul3.Explose(dropPosition + signX * Vector3.right * thirdOffset);
        }

        public void ActiveAffacter(int index)
        {
            // For index 2 with the default factors, the damage value becomes 1.5 times the skill's
            // base value.
            currentFactor = damageFactor[index];
            currentDamages = skillDamages;
            currentDamages.value = skillDamages.value * currentFactor;
        }

        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            explosionSoul1.transform.SetParent(this.transform);
            explosionSoul2.transform.SetParent(this.transform);
            explosionSoul3.transform.SetParent(this.transform);
        }
        #endregion
    }
}
