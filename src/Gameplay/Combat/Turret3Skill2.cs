/*
 * A turret's sword-rain skill. On trigger it either drops swords automatically around an opposing
 * hero, or lets the player drag a warning marker with one finger and drops them where the finger
 * is released. A coroutine named DoFallingMeteor pulls swords from the pool, gives them this skill
 * and the caster's side, and drops each straight down onto a random point. Sword hits come back
 * through AffectOnTarget. The component stays disabled except during a manual drag, which is the
 * only time Update reads touches.
 */
namespace Gameplay.Combat
{
    using System.Collections;
    using Common.Pooling;
    using UnityEngine;

    public class Turret3Skill2 : TurretSkill
    {
        [SerializeField]
        private SingleValueConfig damageData;
        [SerializeField]
        private SkillAffectSender affecter;
        [SerializeField]
        private int swordCount = 10;
        [SerializeField]
        private float delayFall = 0.3f;
        [SerializeField]
        private ObjectPoolItem swordItem;
        [SerializeField]
        private float radius = 5f;

        [SerializeField]
        private Transform warning;

        [SerializeField]
        private bool isDrag = false;

        [SerializeField]
        private Vector3 dragOffset;

        private int currentFingerId;

        [SerializeField]
        private SSkillDamages damage = new SSkillDamages();

        public override void GetSkillLevel(int skillLevel)
        {
            base.GetSkillLevel(skillLevel);

            // Only the damage value comes from the level's config entry.
            damage.value = damageData.GetIndexValue(skillLevel);
        }

        public override void OnStartSkill()
        {
            base.OnStartSkill();
            affecter.SetLayerOnParty(character.IsAlly);
            affecter.Init(this, null);
            damage = character.StatComponent.GetSkillDamageStruct(damage);

            // The marker is detached so Drag can place it in world space.
            warning.SetParent(null);

            // Starting disabled keeps Update from reading touches until OnTriggerSkill begins a
            // drag.
            enabled = false;
        }

        public override void OnTriggerSkill()
        {
            if (isDrag)
            {
                return;
            }

            if (character.IsAuto)
            {
                var targer = character.IsAlly ? enemyManager.GetTheNearstTargetableHero(character.Transform.position.x) : allyManager.GetTheNearstTargetableHero(character.Transform.position.x);

                StartCoroutine(DoFallingMeteor(targer.position));
                StartCooldown();

                return;
            }

            // Manual aiming needs exactly one touch; the finger id is kept for tracking.
            if (Input.touchCount == 1)
            {
                isDrag = true;
                enabled = true;
                warning.gameObject.SetActive(true);
                currentFingerId = Input.GetTouch(0).fingerId;
                return;
            }

        }

        #region InputController
        private void Update()
        {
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

        private IEnumerator DoFallingMeteor(Vector3 position)
        {
            for (int i = 0; i < swordCount; i++)
            {
                // The horizontal offset scales with radius (5 by default) and the vertical one
                // with 1.
                Vector3 dropPos = position + Vector3.right * CommonStaticFields.GetRandomInRange(radius)
                    + Vector3.up * CommonStaticFields.GetRandomInRange(1);

                var meteor = GetSword();
                meteor.SetAffacterStuff(this, character.IsAlly);
                // Each sword starts 15 units straight above its drop point, so it falls
                // vertically. With 10 swords 0.3 s apart, the last starts 2.7 s after the first.
                meteor.SetMoveToDestination(dropPos + Vector3.up * 15, dropPos);
                yield return CommonStaticFields.WaitForSeconds(delayFall);
            }
        }

        private Turret3Sword GetSword()
        {
            return ObjectPooler.Instance.GetPooledObject(swordItem).GetComponent<Turret3Sword>();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(damage);
        }

        public override void OnFinishCausingDamage()
        {
            // Hides the shared sender. Each sword calls this before hiding its own damage object.
            affecter.SetActive(false);
        }

        private void Drag()
        {
            //set postion mouse
            warning.position = new Vector3(GetScreenInputPosition().x + dragOffset.x, character.Transform.position.y + dragOffset.y, 0);
        }

        private bool IsDragEnd()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == currentFingerId)
                {
                    // Only a tracked finger that lifts or is cancelled ends the drag. Update
                    // checks this before moving the marker.
                    return Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled;
                }
            }

            return false;
        }

        public void OnDragEnd()
        {
            // Strikes the marker's last position, starts the cooldown, then turns Update off
            // again.
            StartCoroutine(DoFallingMeteor(warning.position));
            StartCooldown();

            isDrag = false;
            warning.gameObject.SetActive(false);
            enabled = false;
        }

        private Vector3 GetScreenInputPosition()
        {

            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == currentFingerId)
                {
                    return Camera.main.ScreenToWorldPoint(Input.touches[i].position);
                }

            }

            // Without the tracked finger, the marker falls back to the character's x plus
            // dragOffset.
            return character.Transform.position;
        }
        #endregion
    }
}
