/*
 * A spell that stuns the enemy hero nearest to the selected ally. InitSpellVisual sets the stun
 * duration from config and detaches the affect sender and the stun effect so they can be placed
 * anywhere in the world. A cast moves both to the target, plays the effect and switches the sender
 * on, and AffectOnTarget applies the stun and a hit effect to each receiver passed to it.
 */
using UnityEngine;

namespace Gameplay
{
    public class StunSpell : SpellSkill
    {
        #region Inspector
        [SerializeField] private SBadEffect stunEffect;
        [SerializeField] private SingleValueConfig stunData;
        [SerializeField] private ParticleSystem fxStun;
        [SerializeField] private SkillAffectSender affecter;
        #endregion

        private Transform targetTransform;
        public override void InitSpellVisual()
        {
            stunEffect.duration = stunData.GetIndexValue(0);

            affecter.SetAffacterStuff(this);
            affecter.transform.SetParent(null);
            affecter.transform.position = Vector3.zero;

            // Detached so its world position can be set on each cast without being moved by this
            // object's parent.
            fxStun.transform.SetParent(null);
        }

        public override void OnTriggerSkill()
        {
            // The search uses only the ally's x position. The lines below need a transform back,
            // so there must be a targetable enemy hero when the spell is cast.
            targetTransform = EnemyManager.Instance.GetTheNearstTargetableHero(AllyManager.Instance.CurrentSelectedHero.GetXPosition());
            fxStun.transform.position = targetTransform.position;
            fxStun.Play();
            // Placed before the sender is switched on, so it starts at the target.
            affecter.transform.position = targetTransform.position;
            ActivateStunAffecter();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        private void ActivateStunAffecter()
        {
            affecter.SetActive(true);
        }
    }
}
