/*
 * A projectile that starts at a given point, shows its visual and flies in a straight line toward
 * dest at speedBullet. Once it drops below groundHeight, it reports its position through
 * onStopAtPosition, stops, hides the visual and disables itself after 0.5 s.
 */
using UnityEngine;

namespace Gameplay
{
    public class CreepMageMeteor : DirectionMoveVelocity
    {
        [SerializeField]
        protected Transform meteorVisual;

        public void SetMoveToDestination(Vector3 startPosition, Vector3 dest)
        {
            this.myTranform.position = startPosition;

            meteorVisual.gameObject.SetActive(true);

            this.gameObject.SetActive(true);
            this.enabled = true;

            Vector3 direction = dest - startPosition;

            // Tilts the visual by travel direction: 66° when moving right, -21° otherwise.
            meteorVisual.localEulerAngles = direction.x > 0 ? new Vector3(0, 0, 66) : new Vector3(0, 0, -21);

            myRigid2D.velocity = direction.normalized * speedBullet;
        }

        protected override void Update()
        {
            // Landing is judged by height alone, not by reaching dest.
            if (myTranform.position.y < groundHeight)
            {
                if (onStopAtPosition != null)
                {
                    onStopAtPosition(myTranform.position);
                }

                enabled = false;
                myRigid2D.velocity = Vector2.zero;

                meteorVisual.gameObject.SetActive(false);

                Invoke("DisableObject", 0.5f);
            }
        }
    }
}
