/*
 * Lightning storm ultimate. Casting shows a dark screen, plays the precast sound and starts a
 * fresh victim list. Animation event "1" runs a coroutine that drops numberOfHitThunder strikes
 * from a pool of ThunderGod objects at random points around the caster, 0.08 s apart. Each strike
 * reports its hits back through AffectOnTarget, so a target takes damage from every strike but
 * gets the static field debuff only once per cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Gameplay
{
    public class ZeusThundergodWraith : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] ZeusStaticField zeusStaticField;

        [SerializeField]
        AudioSource audio_PreCast;
        [SerializeField]
        AudioSource[] audio_OnHitTarget;

        int audio_OnHit_Index;

        #region PER MAGIC STUFFS
        [SerializeField]
        ThunderGod thunderPrefab;

        int thunderIndex;
        /// <summary>
        /// Advances before returning, so with a pool of 10 it yields 1, 2, ... 9, 0. When there are
        /// more strikes than pool entries, an active strike is moved and played again.
        /// </summary>
        int ThunderIndex
        {
            get
            {
                thunderIndex = (thunderIndex + 1) % thunderPool.Count;
                return thunderIndex;
            }
        }

        public int Audio_OnHit_Index {
            get {
                // Cycles the same way through the on-hit sounds, wrapping at the array length.
                audio_OnHit_Index = (audio_OnHit_Index + 1) % audio_OnHitTarget.Length;
                return audio_OnHit_Index;
            }
        }
        #endregion

        #region IDIOT STUFFS
        [Space(20), Header("Effect Visual"), SerializeField]
        SDarkScreenEffect darkEffect;
        [SerializeField]
        float lightningDuration = 0.5f;
        [SerializeField]
        int numberOfHitThunder = 10;
        [SerializeField]
        int poolSize = 10;
        [SerializeField]
        List<ThunderGod> thunderPool = new List<ThunderGod>();

        List<ISkillAffectReceiver> listVictim = new List<ISkillAffectReceiver>();
        #endregion

        protected override void InitSkill()
        {
            base.InitSkill();
            InitThunderPools();
        }

        private void InitThunderPools()
        {
            ThunderGod thunder;
            for (int i = 0; i < poolSize; i++)
            {
                thunder = Instantiate(thunderPrefab);
                // Each strike reports to this skill and is layered by the controller's side, so
                // the controller must be set before InitSkill runs.
                thunder.Init(this, controller.isAlly);
                thunderPool.Add(thunder);
            }
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();

            GameplayEffector.ShowDarkScreenEffect(darkEffect);
            SoundManager.PlaySound(audio_PreCast);

            // A new list on each cast lets the static field debuff apply once per target per cast.
            listVictim = new List<ISkillAffectReceiver>();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            // Damage applies on every strike, but the debuff applies only on a target's first hit
            // in the cast.
            if (!listVictim.Contains(affectReceiver))
            {
                zeusStaticField.AffectOnTarget(affectReceiver);
                listVictim.Add(affectReceiver);
            }
        }

        public override void ActivateTheFirstAffecter()
        {
            gameplayEffector.DoLightningEffect(lightningDuration);
            SoundManager.PlaySound(audio_OnHitTarget[Audio_OnHit_Index]);
            StartCoroutine(DoLightningStormCoroutine());
        }

        public override void OnFinishCausingDamage()
        {
            // Each ThunderGod calls this after its damage window, so life steal is settled once
            // per strike.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        IEnumerator DoLightningStormCoroutine()
        {
            Vector3 hitPosition = Vector3.zero;
            for (int i = 0; i < numberOfHitThunder; i++)
            {
                // Each point is within 10 units horizontally and 1 unit vertically of the caster's
                // position at the moment of that strike.
                hitPosition = trans.position + new Vector3(Random.Range(-10f, 10f), Random.Range(-1f, 1f), 0);
                thunderPool[ThunderIndex].ThunderHit(hitPosition);

                SoundManager.PlaySound(audio_OnHitTarget[Audio_OnHit_Index]);
                ShakeOnHit();
                // Strikes are spaced 0.08 s apart, so 10 strikes take about 0.8 s.
                yield return CommonStaticFields.WaitForSeconds(0.08f);
            }
        }

        protected override void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateTheFirstAffecter();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            foreach (ThunderGod thunder in thunderPool)
            {
                // On death every pooled strike is attached to this object again.
                thunder.SetParent(transform);
            }
        }
    }
}
