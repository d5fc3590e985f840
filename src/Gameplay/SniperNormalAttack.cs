/*
 * Ranged normal attack that switches between normal shots and power shots. SniperHeadShot supplies
 * the slow and the bonus damage and toggles IsPowerShot, which adjusts the damage value and swaps
 * the sprite of every pooled bullet. Hits always deal damage, while power shots also apply the
 * slow and play their own sounds.
 */
using UnityEngine;

namespace Gameplay
{
    public class SniperNormalAttack : NormalRangeAttack
    {
        #region parm
        private float bonusDamageFromPassive;
        private bool isPowerShot;

        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();

        [SerializeField]
        private Sprite normalBulletImage, powerBulletImage;

        [SerializeField]
        private AudioSource normalShot, normalHit, powerShot, powerHit;
        #endregion

        #region Implementations

        public void GetAffectFromPassive(SStatEffect slowEffectData, float bonusDamage)
        {
            slowEffect = slowEffectData;
            bonusDamageFromPassive = bonusDamage;
        }

        public void GetRangeBonus(float rangeBonus)
        {
            horizontalRange += rangeBonus;
            // A range of 6 at speed 30 gives a lifetime of 0.22 seconds, with 0.02 as a small
            // margin over the travel time.
            bulletLifeTime = horizontalRange / bulletSpeed + 0.02f;
        }

        /// <summary>
        /// Each assignment adds or subtracts the bonus from the current value, so assignments must
        /// alternate between true and false to keep the value balanced.
        /// </summary>
        public bool IsPowerShot
        {
            set
            {
                isPowerShot = value;
                if (value)
                {
                    skillDamages.value += bonusDamageFromPassive;
                    foreach (var bullet in bulletPool)
                    {
                        bullet.GetComponent<SpriteRenderer>().sprite = powerBulletImage;
                    }
                }
                else
                {
                    skillDamages.value -= bonusDamageFromPassive;
                    foreach (var bullet in bulletPool)
                    {
                        bullet.GetComponent<SpriteRenderer>().sprite = normalBulletImage;
                    }
                }
            }
            get { return isPowerShot; }
        }
        #endregion

        #region Overrided Methods

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:

                    // Rebuilds from a base of the bonus or of zero and lets the stat manager add
                    // the hero's damage and crit, so the bonus survives stat changes during a
                    // power window.
                    skillDamages.value = isPowerShot ? bonusDamageFromPassive : 0f;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            if (isPowerShot)
            {
                affectReceiver.GetDebuffs(slowEffect);
                SoundManager.PlaySound(powerHit);
            }
            else
            {
                SoundManager.PlaySound(normalHit);
            }
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ActivateTheFirstAffecter()
        {
            // BulletIndex picks the next pooled bullet, and the direction follows the caster's
            // facing.
            bulletPool[BulletIndex].SetMoveFromPosition(shotPoint.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletLifeTime);
            if (isPowerShot)
            {
                SoundManager.PlaySound(powerShot);
            }
            else
            {
                SoundManager.PlaySound(normalShot);
            }
        }
        #endregion

    }
}
