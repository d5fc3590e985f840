/*
 * Two-phase projectile skill: the cast fires a horizontal projectile, and the explosion it starts
 * gives damage and a charm effect. pharse tracks the phase. SetAnimation resets it to 0. The first
 * AffectOnTarget call of a cast sets it to 1 and places the explosion effect and sender at the
 * projectile, and later calls apply damage and charm. OnFinishCausingDamage only acts in phase 1,
 * applying life steal and turning the explosion sender off.
 */
using UnityEngine;

namespace Gameplay
{
    public class ValentineCharm : HeroSkillDamage
    {
        [SerializeField]
        private SingleValueConfig durationData;

        [SerializeField]
        private SBadEffect charmEffect = new SBadEffect();
        [SerializeField]
        private float projectileSpeed = 15f;
        [SerializeField]
        private float projectileTimeLife = 1.5f;

        [SerializeField]
        private HorizontalMoveVelocity projectile;

        [SerializeField]
        private Transform launchTransform;
        private int pharse;

        [SerializeField]
        private SkillAffectSender exploseAffacter;
        [SerializeField]
        private ParticleSystem fxExplose;
        [SerializeField]
        private AudioSource audioImpact;
   

        protected override void Start()
        {

            base.Start();
            // Projectile and explosion parts are detached so they move apart from the hero.
            projectile.SetParent(null);
            exploseAffacter.Init(this, null);
            fxExplose.transform.SetParent( null);

            // The explosion sender's layer follows the caster's party.
            SkillAffectSender.SetGameObjectLayerBaseOnParty(exploseAffacter.gameObject, controller.isAlly);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            charmEffect.duration = durationData.GetIndexValue(level);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (pharse == 1)
            {
                base.AffectOnTarget(affectReceiver);
                affectReceiver.GetBadEffect(charmEffect);
            }
            else
            {
                // The call that starts the explosion deals no damage itself.
                pharse = 1;
                fxExplose.transform.position = projectile.position;
                fxExplose.Play();
                exploseAffacter.transform.position = projectile.position;
                exploseAffacter.SetActive(true);
                SoundManager.PlaySound(audioImpact);
            }
        }

        public override void ActivateTheFirstAffecter()
        {
            // Direction comes from the hero's x scale; speed and lifetime come from the fields.
            projectile.SetMoveFromPosition(launchTransform.position, trans.localScale.x, projectileSpeed, projectileTimeLife);
        }

        protected override void SetAnimation()
        {
            base.SetAnimation();
            // Reset after the base animation, so every cast starts in the projectile phase.
            pharse = 0;
            PlayMainSfxSound();
        }

        public override void OnFinishCausingDamage()
        {
            if (pharse == 1)
            {
                if (totalCausedDamage > 0)
                {
                    statManager.StealLifeOnCausedDamage(totalCausedDamage);
                    totalCausedDamage = 0;
                }
               
                exploseAffacter.SetActive(false);
            }

            

        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            projectile.SetParent(transform);
            exploseAffacter.SetParent(transform);
            fxExplose.transform.SetParent(transform);
        }
    }
}
