/*
 * Moves an arrow straight down toward a ground point each frame once DoFallTheArrow has placed and
 * activated it. When the arrow reaches ground height, it hides itself and raises onHitGroundEvent.
 * Update reads the speed and ground fields that DoFallTheArrow writes, so DoFallTheArrow must run
 * before the object is active.
 */
namespace Gameplay
{
    using UnityEngine.Events;
    using UnityEngine;

    public class FireArrowFalling : MonoBehaviour
    {
        [SerializeField]
        private Transform trans;

        public float X
        {
            get
            {
                return trans.position.x;
            }
        }

        [SerializeField]
        private UnityEvent onHitGroundEvent = new UnityEvent();
        [SerializeField]
        protected AudioSource soundFx;

        public void SetParent(Transform parent)
        {
            trans.SetParent(parent);
        }

        private Vector3 groundPositon;
        private float fallSpeed;

        public void DoFallTheArrow(Vector3 position, float groundY, float speed)
        {
            trans.position = position;
            // The ground point keeps the start x, so the fall is vertical; the two-argument
            // constructor sets its z to zero.
            groundPositon = new Vector3(position.x, groundY);
            fallSpeed = speed;
            gameObject.SetActive(true);

            if (soundFx != null)
            {
                SoundManager.PlaySound(soundFx);
            }
        }

        private void Update()
        {
            // MoveTowards never overshoots its target, so y ends exactly at groundY and the check
            // below fires; with a fall speed of zero the arrow never lands.
            trans.position = Vector3.MoveTowards(trans.position, groundPositon, fallSpeed * Time.deltaTime);

            if (trans.position.y <= groundPositon.y)
            {
                gameObject.SetActive(false);
                if (onHitGroundEvent != null)
                {
                    onHitGroundEvent.Invoke();
                }
            }
        }
    }
}
