/*
 * A projectile that lives for a limited time and applies its owning skill's effect to every affect
 * receiver it touches. A projectile that does not pierce disappears on its first hit, while a
 * piercing one keeps going until its lifetime runs out. Each way of disappearing goes through
 * DisableGameObject, which also tells the skill to settle the damage dealt.
 */
using UnityEngine;

namespace Gameplay
{
    public class LunaFxBullet : HorizontalMoveVelocity, ISkillAffecter
    {
        bool isPierceBullet;

        ISkill affecter;

        public void InitBullet(ISkill affecter, bool isAllyAttacker)
        {
            this.affecter = affecter;
            // The visual is detached so it is no longer a child of this object.
            visualTrans.SetParent(null);

            if (isAllyAttacker)
            {
                // The layer decides which side's colliders this projectile interacts with.
                gameObject.layer = CommonStaticFields.allyAttackerLayer; //ally bullet
            }
            else
            {
                gameObject.layer = CommonStaticFields.enemyAttackerLayer;
            }
        }

        public void SetPierceStatus(bool isPierce)
        {
            isPierceBullet = isPierce;
        }

        /// <summary>
        /// This override only counts down the lifetime and disables the projectile once it drops
        /// below zero.
        /// </summary>
        protected override void Update()
        {
            timeLife -= Time.deltaTime;
            if (timeLife < 0)
            {
                DisableGameObject();
            }
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            ISkillAffectReceiver skillAffectReceiver;
            // Only colliders registered in ColliderDictionary count as hits; anything else is
            // ignored.
            if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out skillAffectReceiver))
            {
                affecter.AffectOnTarget(skillAffectReceiver);
                if (!isPierceBullet)
                {
                    DisableGameObject();
                }
            }
        }

        public void SetAffacterStuff(ISkill affecter)
        {

        }

        public void DisableGameObject()
        {
            SetActive(false);
            // Lets the skill turn the damage gathered so far into life steal.
            affecter.OnFinishCausingDamage();
        }
    }
}
