/*
 * Splits a skill's damage across numberOnHit repeated activations of the first affect sender,
 * spaced delayEachHit apart, and each hit stuns and pushes. Event "1" starts an InvokeRepeating
 * loop that counts itself down and cancels. Each OnFinishCausingDamage either steals life from the
 * damage dealt and plays the next impact sound, or plays the next whoosh sound if nothing was hit.
 * Break and death cancel the loop.
 */
using UnityEngine;

namespace Gameplay
{
    public class ViMultiPunch : HeroSkillDamage
    {
        [SerializeField]
        private int numberOnHit = 10;
        [SerializeField]
        private float delayEachHit = 0.2f;

        private int currentHit;

        [SerializeField]
        private SBadEffect stunEffect = new SBadEffect();
        [SerializeField]
        private SPushEffect pushEffect = new SPushEffect();

        [SerializeField]
        private AudioSource[] whooshSounds = new AudioSource[0];
        [SerializeField]
        private AudioSource[] impactSounds = new AudioSource[0];

        private int whooshSoundIndex;

        public int WhooshSoundIndex
        {
            get
            {
                // Increments before wrapping: with 3 sounds the indices run 1, 2, 0, 1, so the
                // first one played is index 1; an empty array makes the modulo throw.
                return whooshSoundIndex = ++whooshSoundIndex % whooshSounds.Length;
            }
        }

        private int impactSoundIndex;

        public int ImpactSoundIndex
        {
            get
            {
                return impactSoundIndex = ++impactSoundIndex % impactSounds.Length;
            }
        }

        /// <summary>
        /// Per-hit damage is the level value scaled by stats and then divided: 200 after stats with
        /// numberOfHit 10 gives 20 per hit. Crit changes do not re-divide.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                    if (skillDamages.type == DamagesType.Physic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        skillDamages.value /= numberOnHit;
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        skillDamages.value /= numberOnHit;
                    }
                    break;
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);

            affectReceiver.GetBadEffect(stunEffect);
            // The push point follows the hero's current position at each hit.
            pushEffect.pushPoint = trans.position;
            affectReceiver.GetPushed(pushEffect);
        }

        protected override void SetAnimation()
        {
            Spine.TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None);
            entryAtk.Event += EntryAtk_Event;
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    StartMultiPunch();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        private void StartMultiPunch()
        {
            // InvokeRepeating with zero delay fires the first hit at once; for example, 10 hits
            // 0.2 s apart span 1.8 s.
            currentHit = numberOnHit;
            InvokeRepeating("ActivateTheFirstAffecter", 0, delayEachHit);
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();

            currentHit--;
            // Cancels after the numberOnHit-th activation; with numberOnHit 0 the counter goes
            // negative and never equals zero.
            if (currentHit == 0)
            {
                CancelInvoke("ActivateTheFirstAffecter");
            }
        }

        public override void OnFinishCausingDamage()
        {
            // A positive total means this activation dealt damage; resetting it makes each
            // activation's life steal count only its own damage.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;

                SoundManager.PlaySound(impactSounds[ImpactSoundIndex]);

            }
            else
            {
                SoundManager.PlaySound(whooshSounds[WhooshSoundIndex]);
            }
            // Closes the sender so the next repeating call reopens it for a fresh hit.
            DeactivateTheFirstAffecter();
        }

        public override void OnBreakCastingSkill()
        {
            base.OnBreakCastingSkill();
            CancelInvoke("ActivateTheFirstAffecter");
        }

        protected override void HandleOnCharacterDie()
        {
            // Cancelled before the base death handling so no further activation fires.
            CancelInvoke("ActivateTheFirstAffecter");
            base.HandleOnCharacterDie();
        }
    }
}
