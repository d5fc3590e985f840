/*
 * Runs a two-phase fire skill: a fire bird flies forward dropping ground flames, and then a burn
 * area over the flames deals a second kind of damage in repeated ticks. ActivateTheFirstAffecter
 * launches the bird and starts DropFlameOnGround, which places the pooled flames along the bird's
 * path. OnDragonGone ends the flight phase and starts DoBurningCoroutine. The isBurning flag is
 * shared state that decides which damage struct AffectOnTarget uses and which affect sender
 * OnFinishCausingDamage turns off. The bird, the flames and the burn hitbox live outside the
 * hero's hierarchy while it is alive and are put back under it when it dies.
 */
using Common.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class LinaDragonSlave : HeroSkillDamage
    {
        public LinaDragonSlave() { } // Constructor mặc định

        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        SingleValueConfig burningDamageData;

        [Header("Effect Visual")]
        [SerializeField]
        private float flySpeed = 50f;

        [SerializeField]
        private float timeLife = 2f;

        [SerializeField]
        private Transform firePosition;

        [SerializeField]
        private HorizontalMoveVelocity fxFireBird;

        [Header("Ground Flame Effect")]
        [SerializeField]
        private int sizeOfPool = 15;

        [SerializeField]
        private ParticleSystem groundFlamePrefab;

        /// <summary>
        /// Filled with sizeOfPool instances in GererateGroundFlamePool. DropFlameOnGround indexes
        /// it from 0 to sizeOfPool - 1, and DoBurningCoroutine reads its first and last entries to
        /// centre the burn area.
        /// </summary>
        [SerializeField]
        private List<ParticleSystem> groundFlamePool = new List<ParticleSystem>();

        [SerializeField]
        private AudioSource asDragonSlave;

        [SerializeField]
        private AudioSource asBurningFx;

        /// <summary>
        /// Damage dealt while isBurning is true. It is kept next to skillDamages and refreshed on
        /// the same stat changes.
        /// </summary>
        [SerializeField]
        protected SSkillDamages burnDamage = new SSkillDamages();

        private float burningRange;

        /// <summary>
        /// False during the bird's flight and true from 0.5 s after OnDragonGone. It is reset on
        /// each new cast.
        /// </summary>
        private bool isBurning;

        /// <summary>
        /// The running coroutines are kept so a new cast or a new burn can stop the previous run
        /// before starting another.
        /// </summary>
        IEnumerator dropFlameCoroutine;

        IEnumerator burningCoroutine;

        protected override void InitSkill()
        {
            base.InitSkill();
            // Unparent objects
            fxFireBird.SetParent(null);
            GererateGroundFlamePool();
            affectSenders[1].SetParent(null);

            // With the defaults this is 50 * 2 + 2 = 102 units: the distance the bird covers in
            // its lifetime plus a margin.
            burningRange = flySpeed * timeLife + 2; // add some range width
            // The burn collider spans that whole path horizontally and has a fixed height of 5.
            affectSenders[1].GetComponent<BoxCollider2D>().size = new Vector2(burningRange, 5);
        }

        /// <summary>
        /// Creates every flame up front so that casting only moves and replays existing particles
        /// and never instantiates them.
        /// </summary>
        void GererateGroundFlamePool()
        {
            ParticleSystem tempParticle = null;
            for (int i = 0; i < sizeOfPool; i++)
            {
                tempParticle = Instantiate(groundFlamePrefab);
                groundFlamePool.Add(tempParticle);
            }
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
        }

        /// <summary>
        /// Applies cooldown reduction to cooldown and then builds both damage structs. The switch
        /// refreshes skillDamages for its own type, and it also refreshes burnDamage when that
        /// struct shares the type.
        /// </summary>
        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);

            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            // Get various parameters related to damage calculation
            switch (skillDamages.type)
            {
                case DamagesType.Physic:
                    HandleOnStatsChanged(ECharacterStat.PhysicDamages);
                    break;

                case DamagesType.Magic:
                    HandleOnStatsChanged(ECharacterStat.MagicDamages);
                    break;
            }

            // burnDamage is rebuilt unconditionally here, so it gets a value even when its type
            // differs from skillDamages.type and the switch above left it alone.
            burnDamage.characterSource = components.HeroStatsManager;
            burnDamage.skillSource = this;
            burnDamage.value = burningDamageData.GetIndexValue(skillLevel);
            burnDamage = statManager.GetSkillDamageStruct(burnDamage);
        }

        /// <summary>
        /// On a damage-stat change, each struct whose type matches gets its base value re-read from
        /// its level config and run through statManager again. It is rebuilt from the config rather
        /// than from the previous value, so stat bonuses do not stack across repeated changes.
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
                    }
                    if (burnDamage.type == DamagesType.Physic)
                    {
                        burnDamage.value = burningDamageData.GetIndexValue(skillLevel);
                        burnDamage = statManager.GetSkillDamageStruct(burnDamage);
                    }

                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }

                    if (burnDamage.type == DamagesType.Magic)
                    {
                        burnDamage.value = burningDamageData.GetIndexValue(skillLevel);
                        burnDamage = statManager.GetSkillDamageStruct(burnDamage);
                    }

                    break;

                // Crit changes do not reset the base value; both structs are passed through the
                // crit calculation as they currently stand.
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    //add this into our final damage.
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    burnDamage = statManager.GetCritDamageStruct(burnDamage);
                    break;
            }
        }

        /// <summary>
        /// The cooldown starts when the cast is triggered, not when the damage lands. In auto mode
        /// the hero turns before casting.
        /// </summary>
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
            SetAnimation();
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Hits from the bird use skillDamages and ticks from the burn area use burnDamage,
            // chosen by the current phase.
            affectReceiver.GetDamaged(isBurning ? burnDamage : skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();
            // LinaFierySoul listens for this event on the same singleton dispatcher and applies
            // its buffs.
            Singleton<GameEvent.EventDispatcher>.Instance.Dispatch(new LinaCastASkillEvent());
        }

        public override void ActivateTheFirstAffecter()
        {
            // Reset first so that hits during the new flight use skillDamages even if a previous
            // burn phase left the flag set.
            isBurning = false;
            fxFireBird.SetMoveFromPosition(
                firePosition.position,
                Mathf.Sign(trans.localScale.x),
                flySpeed,
                timeLife
            );
            SoundManager.PlaySound(asDragonSlave);
            // Stops any previous flame-dropping run, so two runs never move the same pooled flames
            // at once.
            if (dropFlameCoroutine != null) StopCoroutine(dropFlameCoroutine);
            dropFlameCoroutine = DropFlameOnGround();
            StartCoroutine(dropFlameCoroutine);
        }

        /// <summary>
        /// Switches from the flight phase to the burn phase.
        /// </summary>
        public void OnDragonGone()
        {
            // isBurning is still false at this point, so this settles life steal for the bird's
            // hits and turns off affectSenders[0], the flight hitbox.
            OnFinishCausingDamage();
            if (burningCoroutine != null) StopCoroutine(burningCoroutine);
            burningCoroutine = DoBurningCoroutine();
            StartCoroutine(burningCoroutine);
        }

        /// <summary>
        /// Converts the damage gathered so far into life steal and clears the total so it is not
        /// counted again. It then turns off the hitbox of the current phase: index 0 during flight
        /// and index 1 while burning.
        /// </summary>
        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
            affectSenders[isBurning ? 1 : 0].SetActive(false);
        }

        IEnumerator DropFlameOnGround()  // drop flames along the bird path.
        {
            // With the defaults this is 2 / 15 ≈ 0.133 s, so the 15 flames are spread evenly over
            // the bird's lifetime.
            var delayDrop = timeLife / sizeOfPool;
            var wait = new WaitForSeconds(delayDrop);
            for (int i = 0; i < sizeOfPool; i++)
            {
                Vector3 birdPos = fxFireBird.position;
                // The flame is turned off and on again so that a flame reused from an earlier cast
                // restarts cleanly at its new spot.
                groundFlamePool[i].gameObject.SetActive(false);
                // Each flame takes the bird's current x. Its y is just below the hero's feet with
                // a small random jitter, so the flames do not sit in a perfect line.
                groundFlamePool[i].transform.position = new Vector3(birdPos.x, trans.position.y - 0.5f + CommonStaticFields.GetRandomInRange(0.7f), 0);
                groundFlamePool[i].gameObject.SetActive(true);
                groundFlamePool[i].Play();
                yield return wait;
            }
        }

        IEnumerator DoBurningCoroutine()
        {
            SoundManager.PlaySound(asBurningFx);
            yield return CommonStaticFields.WaitForSeconds(0.5f);
            // From here on AffectOnTarget deals burnDamage.
            isBurning = true;
            int burningCount = 5;
            var posFirst = groundFlamePool[0].transform.position.x;
            var posLast = groundFlamePool[groundFlamePool.Count - 1].transform.position.x;
            // The midpoint of the first and last flames. For example, flames at x = 3 and x = 47
            // put the burn area at x = 25.
            var pos = posFirst + (posLast - posFirst) / 2;
            affectSenders[1].transform.position = new Vector3(pos, trans.position.y, 0);
            // Five activations one second apart allow up to five burn ticks. While isBurning is
            // true, OnFinishCausingDamage turns the hitbox off between ticks.
            while (burningCount > 0)
            {
                // Activate every 1 secs
                affectSenders[1].SetActive(true);
                burningCount--;
                yield return CommonStaticFields.WaitForSeconds(1f);
            }
            SoundManager.StopSound(asBurningFx);
        }

        /// <summary>
        /// Puts every detached object back under the hero's transform when it dies.
        /// </summary>
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            fxFireBird.SetParent(transform);
            foreach (var item in groundFlamePool)
            {
                item.transform.SetParent(transform);
            }
            affectSenders[1].SetParent(transform);
        }
    }
}
