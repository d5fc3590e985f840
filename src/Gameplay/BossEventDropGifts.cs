/*
 * Stacked boss skill that throws pooled exploding gifts. Start builds one gift per stack and fills
 * the stack count. Each cast uses one stack, with a 0.5 second gap between stacks and the full
 * cooldown only after the last one. Animation event "1" throws the gift at the current stack index
 * and event "2" ends the cast. Gifts that hit call back into AffectOnTarget, which adds a stun to
 * the base effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class BossEventDropGifts : HeroSkillDamage
    {
        [SerializeField]
        private SantaExplosionGift santaGift;
        [SerializeField]
        private Transform dropPosition;

        /// <summary>
        /// Stacks left before the full cooldown; the count also picks which pooled gift is thrown.
        /// With stackCount 3, casts leave 2, 1 and 0, so gifts 2, 1 and 0 are thrown in that order.
        /// </summary>
        private int currentStackLeft;

        [Space(10)]
        [SerializeField]
        private SBadEffect stunEffect;
        [SerializeField]
        private List<SantaExplosionGift> giftPool   = new List<SantaExplosionGift>();
        [SerializeField]
        private float delayToExplose = 3;
        [SerializeField]
        private Vector2 throwForce = new Vector2(50, 50);
        [SerializeField]
        protected SPushEffect pushEffect = new SPushEffect();
        [SerializeField]
        protected SKnockEffect knockEffect = new SKnockEffect();
        [SerializeField]
        private int stackCount = 3;

        protected override void Start()
        {
            base.Start();
            InitFireballPool();
            currentStackLeft = stackCount;
        }
        private void InitFireballPool()
        {
            // The pool size must equal stackCount, since DropAGift indexes the pool with the
            // remaining stack count.
            for(int i=0; i<stackCount; i++)
            {
                SantaExplosionGift gift = Instantiate(santaGift);
                gift.Init(this, controller.isAlly, delayToExplose, pushEffect, knockEffect);
                giftPool.Add(gift);
            }
        }
        public override void OnTriggerSkill()
        {
            if(!IsAvailable())
            {
                return;
            }
            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            currentStackLeft --;
            if (currentStackLeft == 0)
            {
                StartCooldown();
            }
            else
            {
                CooldownStack();
            }
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);
            affectReceiver.GetBadEffect(stunEffect);
        }
        private void CooldownStack()
        {
            isReady = false;
            // Invoke finds the method by its name string, so renaming RefreshCooldown breaks the
            // short cooldown.
            Invoke("RefreshCooldown", 0.5f);
            if (groupButtonSkill != null)
            {
                groupButtonSkill.DisplayCooldown(0.5f);
            }
        }
        public override void RefreshCooldown()
        {
            base.RefreshCooldown();

            // The count is refilled only once every stack is used; a refresh after a short
            // cooldown leaves it as it is.
            if (currentStackLeft == 0)
                currentStackLeft = stackCount;
        }
        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }
        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    DropAGift();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
        private void DropAGift()
        {
            giftPool[currentStackLeft].Drop(dropPosition.position, 
                new Vector2((throwForce.x + CommonStaticFields.GetRandomInRange(200))*Mathf.Sign(trans.localScale.x) , throwForce.y),
                trans.position.y + CommonStaticFields.GetRandomInRange(0.5f) - 0.5f);
        }
    }
}
