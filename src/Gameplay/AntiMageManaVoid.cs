/*
 * Drops a stunning blast on the nearest opposing hero, or failing that the nearest opposing army
 * unit, within horizontal range. If there is no valid target, the blast lands at full range in
 * front of the caster. The blast is placed by moving the first affect sender there and activating
 * it. Each receiver is damaged, stunned and shown a hit effect, and army receivers also get their
 * skill cooldown restarted. The explosion effect is detached from the hero on init so it plays in
 * world space, and it is re-attached on death.
 */
using UnityEngine;

namespace Gameplay
{
    public class AntiMageManaVoid : HeroSkillDamage
    {
        [SerializeField] protected SingleValueConfig stunData;

        [SerializeField]
        protected SBadEffect stunEffect = new SBadEffect();

        [Header("Effect Visual")]
        [SerializeField] private ParticleSystem fxExplose;
        [SerializeField] private AudioSource asSoundFx;

        protected override void InitSkill()
        {
            base.InitSkill();
            // Detaching means the explosion stays where it was placed even if the hero moves while
            // it plays.
            fxExplose.transform.SetParent(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Only the stun duration depends on the level; the rest of stunEffect keeps its
            // serialized values.
            stunEffect.duration = stunData.GetIndexValue(level);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.ShowMeleeHitFx();

            // Only army receivers get this extra effect; heroes only take the damage, the stun and
            // the hit effect.
            if (affectReceiver.CharacterType == ECharacterType.Army)
                affectReceiver.GetSkillRestartedCooldown();
        }

        public override void ActivateTheFirstAffecter()
        {
            ShakeOnHit();
            var _position = FindTargetToFallTheSkill();
            // The particle effect sits 2 units above the impact point, while the affect sender
            // goes exactly to the impact point.
            fxExplose.transform.position = _position + Vector3.up * 2;
            fxExplose.Play();
            affectSenders[0].transform.position = _position;
            affectSenders[0].gameObject.SetActive(true);
            SoundManager.PlaySound(asSoundFx);
        }
        private Vector3 FindTargetToFallTheSkill()
        {
            Transform _targetTransform = null;
            Vector3 _position = trans.position;

            // The caster's side decides which manager to search: allies look through EnemyManager,
            // enemies through AllyManager. Heroes are checked first, and armies only when no hero
            // is found.
            if (controller.isAlly)
            {
                _targetTransform = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                if (_targetTransform != null)
                {
                    _position = _targetTransform.position;
                }
                else
                {
                    _targetTransform = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (_targetTransform != null)
                        _position = _targetTransform.position;
                }
            }
            else
            {
                _targetTransform = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                if (_targetTransform != null)
                {
                    _position = _targetTransform.position;
                }
                else
                {
                    _targetTransform = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (_targetTransform != null)
                        _position = _targetTransform.position;
                }
            }

            // The fallback covers both no target and a target beyond range. For example, caster x
            // = 0, horizontalRange = 6, facing +1 and target at x = 9: |0 - 9| = 9 > 6, so the
            // blast lands at (6, caster y, caster z). A target within range keeps its own full
            // position.
            if (_targetTransform == null || Mathf.Abs(trans.position.x - _position.x) > horizontalRange)
            {
                _position = new Vector3(trans.position.x + horizontalRange * trans.localScale.x, trans.position.y, trans.position.z);
            }

            return _position;
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            // Re-parenting returns the detached effect to the skill object, reversing InitSkill.
            fxExplose.transform.SetParent(transform);
        }
    }
}
