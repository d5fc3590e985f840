/*
 * Turret skill that rains ice. It drops iceFreezeCount pooled IceFreezeFall pieces, one every
 * delayFall seconds, scattered around a target point. Each hit deals damage and applies a slow.
 * Targeting matches Turret4Skill1: an auto turret aims at the nearest opposing hero, and manual
 * control uses a single-finger drag of a warning marker.
 */
using Common.Pooling;
using UnityEngine;

namespace Gameplay.Combat
{
    public class Turret5Skill1 : TurretSkill
    {
        [SerializeField]
        SingleValueConfig damageData;
        [SerializeField]
        SingleValueConfig slowEffectData;
        [SerializeField]
        ObjectPoolItem iceFreezeItem;

        [SerializeField]
        SStatEffect slowEffect;
        [SerializeField]
        SSkillDamages damage;

        /// <summary>
        /// With the defaults of 10 pieces and 0.3 seconds, drops span about 2.7 seconds.
        /// </summary>
        [SerializeField]
        int iceFreezeCount = 10;
        [SerializeField]
        float delayFall = 0.3f;
        [SerializeField]
        float radius = 5f;

        [SerializeField]
        private Transform warning;

        [SerializeField]
        bool isDrag;

        [SerializeField]
        Vector3 dragOffset;

        int currentFingerId;

        public override void GetSkillLevel(int skillLevel)
        {
            base.GetSkillLevel(skillLevel);
            damage.value = damageData.GetIndexValue(skillLevel);
            // Only the slow's value comes from the level; its duration keeps the serialized
            // setting.
            slowEffect.value = slowEffectData.GetIndexValue(skillLevel);
        }

        public override void OnStartSkill()
        {
            base.OnStartSkill();
            damage = character.StatComponent.GetSkillDamageStruct(damage);
            // Unparenting lets the warning be placed in world space.
            warning.SetParent(null);
        }

        public override void OnTriggerSkill()
        {
            // Ignored while a drag is active.
            if (isDrag)
            {
                return;
            }

            if (character.IsAuto)
            {
                var nearstEnemy = character.IsAlly ? enemyManager.GetTheNearstTargetableHero(character.Transform.position.x) : allyManager.GetTheNearstTargetableHero(character.Transform.position.x);
                StartCoroutine(DoFallingIceFreeze(nearstEnemy.position));
                StartCooldown();
            }
            else
            {
                // Only a single touch starts a drag; otherwise nothing happens and no cooldown
                // starts.
                if (Input.touchCount == 1)
                {
                    isDrag = true;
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
            // Checking the end first drops the ice at the last dragged position.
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

        System.Collections.IEnumerator DoFallingIceFreeze(Vector3 position)
        {
            for (int i = 0; i < iceFreezeCount; i++)
            {
                // Each piece is offset from the target by GetRandomInRange(radius) horizontally
                // and GetRandomInRange(1) vertically.
                var dropPos = position + Vector3.right * CommonStaticFields.GetRandomInRange(radius) + Vector3.up * CommonStaticFields.GetRandomInRange(1);
                var iceFreeze = GetIceFreeze();
                // A piece the pool cannot supply is skipped, but the loop still waits before the
                // next one.
                if (iceFreeze != null)
                {
                    iceFreeze.FallAtPos(this, character.IsAlly, dropPos);
                }
                // The first piece falls at once, and with 10 pieces at 0.3 seconds the last falls
                // at 2.7 seconds.
                yield return CommonStaticFields.WaitForSeconds(delayFall);
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(damage);
            affectReceiver.GetDebuffs(slowEffect);
        }

        public override void OnFinishCausingDamage()
        {
        }

        void Drag()
        {
            warning.position =
            new Vector3(GetScreenInputPosition().x + dragOffset.x, character.Transform.position.y + dragOffset.y, 0);
        }

        bool IsDragEnd()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == currentFingerId)
                {
                    return Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled;
                }
            }
            return false;
        }

        public void OnDragEnd()
        {
            StartCoroutine(DoFallingIceFreeze(warning.position));
            // The cooldown starts when the drops begin, not after the last piece falls.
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

        IceFreezeFall GetIceFreeze()
        {
            return ObjectPooler.Instance.GetPooledObject(iceFreezeItem).GetComponent<IceFreezeFall>();
        }
    }
}
