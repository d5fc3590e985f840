/*
 * A meteor attack. During "Atk2", animation event "1" calls DropBom and event "2" finishes the
 * cast. DropBom picks a fall point and launches the meteor toward it from 15 units up and several
 * units to one side. When the meteor stops, its callback, Explose, plays the explosion effect at
 * the fall point. AffectOnTarget applies damage, a slow and a magic-resist break to each target
 * the affecter reports.
 */
using System;
using UnityEngine;


namespace Gameplay
{
    public class CreepMageSkill2 : CreepSkillDamage
    {
        [SerializeField]
        private SpineEffectAnimationEventTrigger spineFxExplose;

        [SerializeField]
        private CreepMageMeteor meteor;

        private Vector3 dropPosition;

        [SerializeField]
        private SStatEffect slowEffect = default;
        [SerializeField]
        private SStatEffect magicResistBreak = default;
        
        #region Override
        protected override void Start()
        {
            base.Start();

            spineFxExplose.Init(null, false);

            // Explose matches the Vector3 callback that CreepMageMeteor invokes when it drops
            // below ground.
            meteor.Init(null, trans.position.y, Explose);
        }

        void DropBom()
        {
            dropPosition = FindTargetToFallTheSkill();


            // Unity's integer Random.Range excludes its maximum. Ally casters therefore launch
            // from 6 to 15 units left of the point, and enemy casters from 5 to 14 units right.
            // For example, a point at (3, 0) with an offset of -10 starts the meteor at (-7, 15).
            var direction = controller.isAlly ? new Vector3(UnityEngine.Random.Range(-15, -5), 15, 0) : new Vector3(UnityEngine.Random.Range(5, 15), 15, 0);

            meteor.SetMoveToDestination(dropPosition + direction, dropPosition);
        }

        void Explose(Vector3 pos)
        {
            // The explosion is placed at the stored fall point.
            spineFxExplose.position = dropPosition;
            spineFxExplose.SetAnimation(true, "animation", false);
        }

        protected override void SetAnimation()
        {
            var trackEntry = animSpine.SetAnimation(0, "Atk2", false);

            trackEntry.Event += EntryAtk_Event;
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);

            affectReceiver.GetDebuffs(slowEffect);
            affectReceiver.GetDebuffs(magicResistBreak);
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case "1":
                    DropBom();
                    break;

                case "2":
                    OnFinishCastingSkill();
                    break;

                default:
                    break;
            }
        }
        #endregion Override

        Vector3 FindTargetToFallTheSkill()
        {
            Transform closestTarget = null;

            Vector3 fallingPos = trans.position;

            // Ally casters aim at the nearest enemy and enemy casters at the nearest ally, both by
            // x distance.
            if (controller.isAlly)
            {
                closestTarget = enemyManager.GetTheNearstTargetableArmy(trans.position.x);

                if (closestTarget != null)
                {
                    fallingPos = closestTarget.position;
                }
            }
            else
            {
                closestTarget = allyManager.GetTheNearstTargetableArmy(trans.position.x);

                if (closestTarget != null)
                {
                    fallingPos = closestTarget.position;
                }
            }

            // With no target, the meteor falls horizontalRange ahead in the facing direction, at
            // the caster's height.
            if (closestTarget == null)
            {
                fallingPos = new Vector3(trans.position.x + Mathf.Sign(trans.localScale.x) * horizontalRange, trans.position.y);
            }

            return fallingPos;
        }
    }
}
