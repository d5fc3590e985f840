/*
 * A pooled bullet that either flies toward a target point at speedBullet or uses the base
 * horizontal move. It stops itself when timeLife runs out. Launching enables the object, collider
 * and component. Fading out disables the collider and component, zeroes the velocity and stops
 * tail emission, while the object stays active.
 */
using UnityEngine;

namespace Gameplay
{
    public class VenomNormalBullet : HorizontalMoveVelocity
    {
        [SerializeField] private ParticleSystem tailFx;
        [SerializeField] private BoxCollider2D myBox2D;
        [SerializeField] private float speedBullet = 8;
        public void SetMoveToTarget(Vector3 targetPosition, Vector3 startPosition)
        {
            visualTrans.position = startPosition;
            tailFx.SetEmissionRate(50);
            gameObject.SetActive(true);

            myBox2D.enabled = true;
            enabled = true;

            // Raises the target y by 1 before normalizing, so the shot aims above the target
            // point. Only the direction is kept; the speed comes from speedBullet.
            var toTargetVector = new Vector2(targetPosition.x - startPosition.x, targetPosition.y - startPosition.y + 1);

            rigid2D.velocity = toTargetVector.normalized * speedBullet;
        }
        protected override void Update()
        {
            // Counts down every frame while the component is enabled. FadeOutOnHitGround disables
            // it, so this runs only until the first expiry.
            timeLife -= Time.deltaTime;
            if (timeLife <= 0)
            {
                FadeOutOnHitGround();
            }
        }
        public void FadeOutOnHitGround()
        {
            enabled = false;
            myBox2D.enabled = false;

            rigid2D.velocity = new Vector2(0, 0);
            tailFx.SetEmissionRate(0);
        }

        public override void SetMoveFromPosition(Vector3 position, float direction, float speed, float time)
        {
            myBox2D.enabled = true;
            base.SetMoveFromPosition(position, direction, speed, time);
        }
    }
}
