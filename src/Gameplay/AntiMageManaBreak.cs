/*
 * Sends two blades sweeping back and forth in opposite directions from two throw points when the
 * skill's first affecter activates. Turn count, speed and the duration of each leg are passed to
 * both blades in InitSkill. When the hero dies, the blades are hidden and re-parented.
 */
using UnityEngine;

namespace Gameplay
{
    public class AntiMageManaBreak : HeroSkillDamage
    {
        [SerializeField] protected SingleValueConfig turnData;
        private int turnCount;

        [Header("Effect Visual")]
        [Space(20)]
        [SerializeField] private BladeManaBreak blade1;
        [SerializeField] private BladeManaBreak blade2;
        [SerializeField] private Transform throwPos1;
        [SerializeField] private Transform throwPos2;
        [SerializeField] private float throwSpeed = 30f;
        [SerializeField] private float directionTimeMove = 1f;

        protected override void InitSkill()
        {
            base.InitSkill();

            // The blades copy turnCount at this point, so it must already hold the level value.
            // With 0, the blade's loop does not run and it stops almost at once.
            blade1.Init(throwSpeed, turnCount, directionTimeMove);
            blade2.Init(throwSpeed, turnCount, directionTimeMove);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // The config value is truncated to an int, so 2.9 becomes 2 turns.
            turnCount = (int) turnData.GetIndexValue(level);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            if (controller.isAutoMode)
                FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }        

        /// <summary>
        /// Called in place of the base affecter activation, so this skill's effect comes entirely
        /// from the blades plus a screen shake.
        /// </summary>
        public override void ActivateTheFirstAffecter()
        {
            ThrowTheBlades();
            ShakeOnHit();
        }

        private void ThrowTheBlades()
        {
            // The directions are opposite (1 and -1), so the two blades start sweeping away from
            // each other.
            blade1.SetMove(throwPos1.position, 1);
            blade2.SetMove(throwPos2.position, -1);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Passing this transform re-parents each blade under the skill, which undoes the
            // detach done by BladeManaBreak.Init, and then deactivates it.
            blade1.HideBlade(transform);
            blade2.HideBlade(transform);
        }
    }
}
