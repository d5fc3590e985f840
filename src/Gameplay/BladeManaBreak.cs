/*
 * Drives one blade that moves horizontally back and forth through its Rigidbody2D for a set number
 * of turns, then stops and deactivates itself. The owning skill calls Init once, which detaches
 * the blade from its parent and stores speed, turn count and leg duration. SetMove then positions
 * and starts a run, and HideBlade re-parents and deactivates it.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class BladeManaBreak : MonoBehaviour
    {
        [SerializeField] private Transform trans;
        [SerializeField] private Rigidbody2D rigid2D;

        private float speed;
        private int turn;
        private float directionTimeMove;

        [SerializeField] private AudioSource asSoundFx;

        private float startDirection = 1f;

        public void Init(float speed, int turnCount, float directMoveDuration = 1f)
        {
            // Detaching lets the blade move in world space, independent of the hero's later
            // movement or flips.
            transform.SetParent(null);

            this.speed = speed;
            this.turn = turnCount;
            this.directionTimeMove = directMoveDuration;
        }

        public void SetMove(Vector3 startPosition, float direction)
        {
            startDirection = direction;
            trans.position = startPosition;
            // The object is activated before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive GameObject.
            gameObject.SetActive(true);
            StartCoroutine(DoMoveCoroutine());
        }

        private IEnumerator DoMoveCoroutine()
        {
            // A local copy is counted down so the stored turn count stays the same for later
            // throws.
            var _turn = this.turn;
            // Each turn is two legs: outward along startDirection, then back, each lasting
            // directionTimeMove and playing a sound. For example, turn = 2, speed = 30 and
            // duration = 1 gives four one-second legs at 30 units per second, alternating in sign.
            while (_turn > 0)
            {
                rigid2D.velocity = new Vector2(startDirection * speed, 0);
                // The x scale follows the velocity sign so the sprite faces the way it moves.
                trans.localScale = new Vector3(startDirection, 1, 1);
                SoundManager.PlaySound(asSoundFx);
                yield return CommonStaticFields.WaitForSeconds(directionTimeMove);

                rigid2D.velocity = new Vector2(-startDirection * speed, 0);
                trans.localScale = new Vector3(-startDirection, 1, 1);
                SoundManager.PlaySound(asSoundFx);
                yield return CommonStaticFields.WaitForSeconds(directionTimeMove);
                _turn--;
            }

            rigid2D.velocity = Vector2.zero;
            // After stopping, the blade stays visible for 0.2 s before it is deactivated.
            yield return CommonStaticFields.WaitForSeconds(0.2f);
            gameObject.SetActive(false);           
        }

        public void HideBlade(Transform parent)
        {
            trans.SetParent(parent);
            // Deactivating the GameObject also stops its running move coroutine in Unity.
            gameObject.SetActive(false);
        }
    }
}
