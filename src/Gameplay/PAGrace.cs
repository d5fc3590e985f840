/*
 * Throws a rigidbody back and forth in front of the hero. Activation stops any running throw and
 * starts a coroutine that runs four phases of directionTimeMove seconds for each of turnCount
 * turns, with velocity set forward, back, unchanged, then forward again. After each phase,
 * OnFinishCausingDamage turns the damage totalled so far into life steal and resets the total. The
 * rigidbody is detached on Start and reattached on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    // skill1 - PAGrace
    public class PAGrace : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        SingleValueConfig turnCountData;

        IEnumerator throwGraceCoroutine;

        [Header("Effect Visual")]
        [SerializeField]
        int turnCount = 2;
        [SerializeField]
        float speed = 15;
        [SerializeField]
        float directionTimeMove = 0.4f;
        [SerializeField]
        Rigidbody2D graceRigid2D;
        protected override void Start()
        {
            base.Start();
            graceRigid2D.transform.SetParent(null);

        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Truncated to an int, so a config of 2.7 gives 2 turns.
            this.turnCount = (int)this.turnCountData.GetIndexValue(level);
        }
        public override void OnTriggerSkill()
        {
            if (!isReady)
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
        public override void OnFinishCausingDamage()
        {
            statManager.StealLifeOnCausedDamage(totalCausedDamage);
            totalCausedDamage = 0;
        }
        public override void ActivateTheFirstAffecter()
        {
            // Stopping first keeps two coroutines from driving the same rigidbody.
            StopThrowTheGrace();
            throwGraceCoroutine = DoThrowGraceCoroutine();
            this.StartCoroutine(throwGraceCoroutine);
        }

        public void StopThrowTheGrace()
        {
            if (throwGraceCoroutine != null)
            {
                StopCoroutine(throwGraceCoroutine);
            }
        }
        IEnumerator DoThrowGraceCoroutine()
        {
            int loopTurn = turnCount;
            // Facing is read once, so turning during the throw does not change its path.
            float direction =  Mathf.Sign(trans.localScale.x);
            // The throw starts 1.5 units above the hero.
            graceRigid2D.transform.position = trans.position + Vector3.up * 1.5f;
            graceRigid2D.gameObject.SetActive(true);
            // Example: 2 turns with 0.4-second phases give 8 phases, 3.2 seconds in flight and 8
            // life-steal calls.
            while (loopTurn > 0)
            {
                graceRigid2D.velocity = new Vector2(direction * speed, 0);
                yield return CommonStaticFields.WaitForSeconds(directionTimeMove);
                OnFinishCausingDamage();

                graceRigid2D.velocity = new Vector2(-direction * speed, 0);
                yield return CommonStaticFields.WaitForSeconds(directionTimeMove);
                OnFinishCausingDamage();

                // No velocity is set here, so this phase continues the backward motion of the
                // previous phase.
                yield return CommonStaticFields.WaitForSeconds(directionTimeMove);
                OnFinishCausingDamage();

                graceRigid2D.velocity = new Vector2(direction * speed, 0);
                yield return CommonStaticFields.WaitForSeconds(directionTimeMove);
                OnFinishCausingDamage();
                loopTurn--;
            }
            graceRigid2D.gameObject.SetActive(false);
        }
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            graceRigid2D.transform.SetParent(transform);
        }
    }
}
