/*
 * Turret skill that drops a rolling meteor. An auto-controlled turret aims at the nearest
 * targetable opposing hero. Under manual control, one finger drags a warning marker, and lifting
 * that finger drops the meteor at the marker. Until the first finished damage pass, hits deal
 * explosion damage plus stun; after that they deal rolling damage. Level values come from configs,
 * and OnStartSkill passes both damage structs through the character's stats.
 */
using Common.Pooling;
using DG.Tweening;
using UnityEngine;

namespace Gameplay.Combat
{
    public class Turret4Skill1 : TurretSkill
    {
        [SerializeField]
        SingleValueConfig exploseDamageData;
        [SerializeField]
        SingleValueConfig rollingDamageData;
        [SerializeField]
        SingleValueConfig stunData;
        [SerializeField]
        ObjectPoolItem meteorItem;

        [SerializeField]
        private Transform warning;

        [SerializeField]
        bool isDrag;

        [SerializeField]
        Vector3 dragOffset;

        /// <summary>
        /// fingerId of the touch that began the drag; only this finger's position and end phase are
        /// followed.
        /// </summary>
        int currentFingerId;

        [SerializeField]
        float rollingDuration = 3;

        [SerializeField]
        int rollingDamageCountPerSec = 4;

        [SerializeField]
        SSkillDamages exploseDamage;

        [SerializeField]
        SSkillDamages rollingDamage;

        [SerializeField]
        SBadEffect stunEffect;

        /// <summary>
        /// Set by each drop and cleared by the first finished damage pass; it selects explosion or
        /// rolling damage.
        /// </summary>
        bool isFalling = true;

        public override void GetSkillLevel(int skillLevel)
        {
            base.GetSkillLevel(skillLevel); 
            // Each level picks its own explosion damage, rolling damage and stun duration from the
            // configs.
            exploseDamage.value = exploseDamageData.GetIndexValue(skillLevel);
            rollingDamage.value = rollingDamageData.GetIndexValue(skillLevel);
            stunEffect.duration = stunData.GetIndexValue(skillLevel);
        }

        public override void OnStartSkill()
        {
            base.OnStartSkill();
            // Keeps the struct returned by the stat component in place of the serialized one.
            exploseDamage = character.StatComponent.GetSkillDamageStruct(exploseDamage);
            rollingDamage = character.StatComponent.GetSkillDamageStruct(rollingDamage);
            // Unparenting lets the warning be placed in world space instead of moving with the
            // turret.
            warning.SetParent(null);
        }

        public override void OnTriggerSkill()
        {
            // A trigger during an active drag is ignored, so a second drag or drop cannot start.
            if (isDrag)
            {
                return;
            }

            if (character.IsAuto)
            {
                var nearstEnemy = character.IsAlly ? enemyManager.GetTheNearstTargetableHero(character.Transform.position.x) : allyManager.GetTheNearstTargetableHero(character.Transform.position.x);
                // The target keeps the enemy's x and takes a y two units below the turret.
                DoFallingMeteor(new Vector3(nearstEnemy.position.x, character.Transform.position.y - 2));
                StartCooldown();
            }
            else
            {
                // A drag starts only with exactly one touch down. With any other count nothing
                // happens and no cooldown starts.
                if (Input.touchCount == 1)
                {
                    isDrag = true;
                    // Enabling the component lets Update run; TurretSkill.OnStartSkill disabled
                    // it.
                    enabled = true;
                    warning.gameObject.SetActive(true);
                    currentFingerId = Input.GetTouch(0).fingerId;
                }
                else
                {
                    return;
                }
            }
        }

        void Update()
        {
            // Checking the end first drops the meteor at the last dragged position without moving
            // the marker again.
            if (IsDragEnd())
            {
                OnDragEnd();
                return;
            }

            if (isDrag)
            {
                Drag();
                return;
            }
        }

        void DoFallingMeteor(Vector3 position)
        {
            isFalling = true;
            var meteor = GetMeteor();
            // Random.Range with ints excludes its maximum. An ally meteor therefore starts 11 to
            // 15 units left and 15 up, and an enemy meteor starts 10 to 14 right. Rolling goes
            // opposite the offset: for position (5,0) and offset (-12,15), the start is (-7,15)
            // and the meteor rolls toward +x.
            var direction = character.IsAlly ? new Vector3(Random.Range(-15, -10), 15f, 0) : new Vector3(Random.Range(10, 15), 15f, 0);
            meteor.SetMoveToDestination(this, character.IsAlly, position + direction, position, -Mathf.Sign(direction.x), rollingDuration, rollingDamageCountPerSec);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (isFalling)
            {
                affectReceiver.GetDamaged(exploseDamage);
                affectReceiver.GetBadEffect(stunEffect);
            }
            else
            {
                affectReceiver.GetDamaged(rollingDamage);
            }
        }
        public override void OnFinishCausingDamage()
        {
            // Falling stays false until DoFallingMeteor sets it again for the next drop.
            if (isFalling)
            {
                isFalling = false;
            }
        }

        void Drag()
        {
            // x follows the finger plus the offset, while y stays at the turret's height plus the
            // offset.
            warning.position =
            new Vector3(GetScreenInputPosition().x + dragOffset.x,character.Transform.position.y + dragOffset.y, 0);
        }

        bool IsDragEnd()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == currentFingerId)
                {
                    // If the tracked finger is not in the touch list, the method returns false and
                    // the drag continues.
                    return Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled;
                }
            }
            return false;
        }

        public void OnDragEnd()
        {
            DoFallingMeteor(warning.position);
            StartCooldown();
            isDrag = false;
            warning.gameObject.SetActive(false);
            enabled = false;
        }

        Vector3 GetScreenInputPosition()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == currentFingerId)
                {
                    return Camera.main.ScreenToWorldPoint(Input.touches[i].position);
                }
            }
            // When the tracked finger is missing, the turret's own position is used.
            return character.Transform.position;
        }

        Turret4Meteor GetMeteor()
        {
            return ObjectPooler.Instance.GetPooledObject(meteorItem).GetComponent<Turret4Meteor>();
        }
    }
}
