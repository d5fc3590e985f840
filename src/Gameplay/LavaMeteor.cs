/*
 * Drives one pooled meteor for the lava rain skill. InitMeteor must run first, because it stores
 * the owner, index and speed and caches the transform. DoFall then places the meteor above and to
 * the right of a ground point and activates it. Each frame it moves straight toward that point,
 * and once it reaches the point's height it reports its index back to the owner and deactivates
 * itself.
 */
using Common.Utilities;
using UnityEngine;

namespace Gameplay
{
    public class LavaMeteor : MonoBehaviour
    {
        private RoshanLavaRain roshanLavaRain;
        private int index;
        private Vector3 groundDest;
        private Transform trans;
        private float fallSpeed;
        public void InitMeteor(RoshanLavaRain script, int meteorIndex, float fallSpeed)
        {
            roshanLavaRain = script;
            index = meteorIndex;
            trans = transform;
            this.fallSpeed = fallSpeed;
            // Detaching puts the meteor in world space, so a parent does not offset the positions
            // DoFall sets.
            trans.SetParent(null);
            trans.localScale = Vector3.one;
        }

        public void DoFall(Vector3 destination)
        {
            groundDest = destination;
            // The start is 15 units right and 15 up of the target. With fallSpeed 20, the distance
            // of about 21.2 takes roughly 1.06 s.
            trans.position = destination + new Vector3(15, 15, 0);
            gameObject.SetActive(true);
        }

        private void Update()
        {
            Fall();
            if(trans.position.y <= groundDest.y)
            {
                ExploseOnHitGround();
                gameObject.SetActive(false);
            }
        }

        private void Fall()
        {
            trans.position = Vector3.MoveTowards(trans.position, groundDest, fallSpeed*Time.deltaTime);
        }

        private void ExploseOnHitGround()
        {
            roshanLavaRain.ExploseOnMeteorHitGround(index);
        }

        public Vector3 GetGroundPosition()
        {
            return groundDest;
        }
    }
}
