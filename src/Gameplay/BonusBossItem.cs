/*
 * A sprite item that flies along a constant-acceleration arc, bounces on a ground line, and comes
 * to rest after a set number of bounces. Init must be called before DropItem. It fixes the ground
 * and sorting order and subscribes to the OpenPopupMultilItem message, which hides the item.
 * DropItem stores the launch values and enables the component. Each Update then advances time,
 * Fall recomputes the position from those values, and Bound restarts the arc from the ground with
 * weaker speed. Once resting, a chest item waits 0.3 s, then grows and plays its opening effect.
 */
using UnityEngine;
using DG.Tweening;
using GameEvent.Events.Common;
using UniRx;

namespace Gameplay
{
    /// <summary>
    /// Item that drop from chest or reward from fighting.
    /// </summary>
    public class BonusBossItem : MonoBehaviour
    {
        private int maxBoundyTime = 2;

        [SerializeField]
        private Transform trans;

        [SerializeField]
        private SpriteRenderer spriteRenderer;

        [SerializeField]
        private ParticleSystem fxOpen;

        /// <summary>
        /// Number of ground contacts left before the item stops. DropItem sets it and Update counts
        /// it down.
        /// </summary>
        private int currentBoundTime;

        private float ground;

        private float aX, aY; // gia toc

        private float vX, vY; // van toc

        private float v0X, v0Y; //van toc ban dau

        private float time; //thoi gian

        private float x0, y0; //vi tri ban dau

        private bool isChestItem;

        public void Init(float groundY, Sprite icon, bool isChest = false)
        {
            ground = groundY;
            spriteRenderer.sprite = icon;
            // Items whose ground is lower are drawn in front. For example, ground -1.5 gives order
            // 150 and ground 0.3 gives -30.
            spriteRenderer.sortingOrder = (int)(-ground * 100);

            // The subscription is held in disposables, so clearing it in the handler or in
            // OnDestroy ends it.
            MessageBroker.Default.Receive<OpenPopupMultilItem>().Subscribe(a =>
            {
                this.gameObject.SetActive(false);
                disposables.Clear();
            }).AddTo(disposables);

            isChestItem = isChest;
        }

        CompositeDisposable disposables = new CompositeDisposable();

        private void OnDestroy()
        {
            disposables.Clear();
        }

        /// <summary>
        /// Drop item
        /// </summary>
        /// <param name="position">position will drop the item</param>
        /// <param name="velocity0">starting speed</param>
        /// <param name="aX">acceleratin x</param>
        /// <param name="aY">accelerationY</param>
        public void DropItem(Vector3 position, Vector2 velocity0, float aX, float aY)
        {
            trans.localScale = Vector3.one;
            // Restores full opacity, which OnMouseEnter may have faded to zero on an earlier drop.
            spriteRenderer.DOFade(1, 0);

            time = 0;
            // This uses integer division. An upward speed of 12 gives 1 + 12/5 = 3 bounces, and a
            // speed of 4 gives 1 + 0 = 1. A result of zero or less stops the item on its first
            // Update.
            currentBoundTime = 1 + Mathf.RoundToInt(velocity0.y) / 5;
            this.aX = aX;
            this.aY = aY;
            v0X = velocity0.x;
            v0Y = velocity0.y;
            x0 = position.x;
            y0 = position.y;
            trans.position = position;

            gameObject.SetActive(true);
            // Update runs only while the component is enabled. Update turns it off again once the
            // bounces are used up.
            this.enabled = true;
        }

        /// <summary>
        /// Processing falling and bouying
        /// </summary>        
        private void Update()
        {
            time += Time.deltaTime;

            Fall();

            // The test requires downward motion, so a frame just after a bounce, still at or below
            // ground, does not count as a second bounce.
            if (vY < 0 && trans.position.y <= ground)
            {
                Bound();
                currentBoundTime--;
            }

            if (currentBoundTime <= 0)
            {
                this.enabled = false;

                // The last frame may have moved past the ground, so the position is snapped back
                // onto it.
                trans.position = new Vector2(trans.position.x, ground);

                if (isChestItem)
                {
                    // The chest opens 0.3 s after it comes to rest.
                    Invoke("FlyThenOpen", 0.3f);
                }
            }
        }

        /// <summary>
        /// Falling process.
        /// </summary>
        private void Fall()
        {
            vX = v0X;
            // This is the closed form y = y0 + v0Y·t + ½·aY·t², measured from the last launch or
            // bounce. Time is reset at each of these, so error does not build up from frame to
            // frame.
            vY = v0Y + aY * time;
            float x = x0 + v0X * time + 0.5f * aX * time * time;
            float y = y0 + v0Y * time + 0.5f * aY * time * time;

            trans.position = new Vector3(x, y);
        }

        /// <summary>
        /// Bouing.
        /// </summary>
        private void Bound()
        {
            //Sinh giá trị mới
            x0 = trans.position.x;
            // The next arc starts exactly at the ground line, even if the frame overshot below it.
            y0 = ground;
            // Each bounce keeps four fifths of the stored launch speed, not the speed at impact.
            // For example, an upward speed of 10 becomes 8, then 6.4.
            v0X -= v0X / 5;
            v0Y -= v0Y / 5;
            time = 0;
        }

        /// <summary>
        /// Unity calls this only for objects with a collider. The item rises one unit in 0.15 s,
        /// then grows to 1.5× and fades out.
        /// </summary>
        private void OnMouseEnter()
        {
            trans.DOMoveY(trans.position.y + 1, 0.15f).OnComplete(() =>
            {
                trans.DOScale(1.5f, 0.15f);
                spriteRenderer.DOFade(0, 0.1f).SetDelay(0.05f);
            });
        }

        public void FlyThenOpen()
        {
            // Moves to world height -1 while growing to 1.7× over one second. After that it moves
            // to the UI sorting layer and plays the open effect.
            trans.DOMoveY(-1, 1f);

            trans.DOScale(1.7f, 1f).OnComplete(() =>
            {
                spriteRenderer.sortingLayerName = "UI";
                spriteRenderer.sortingOrder = -1;

                fxOpen.Play();
            });
        }
    }
}
