/*
 * Drops a row of pooled arrows in front of the hero. ActivateTheFirstAffecter plays the cast sound
 * and starts a coroutine that waits 0.5 s, then launches numberOfArrow arrows delayTimeFall apart,
 * each stepped further along x. OnArrowHitTheGround counts landings and shows the hit effect with
 * the same index under the matching arrow. Both pools are detached at init and reattached on
 * death.
 */
namespace Gameplay
{
    using UnityEngine;

    public class WindRangerFocusFire : HeroSkillDamage
    {
        private Vector3 startPositionFall;
        /// <summary>
        /// Landings counted since the current volley started; it indexes both pools.
        /// </summary>
        private int hitIndex;

        [Header("Effect Visual")]
        [SerializeField] private float fallSpeed = 30;
        [SerializeField] private float heightFall = 15;
        [SerializeField] private float groundY = 2;
        [SerializeField] private float deltaX = 1;
        [SerializeField] private float delayTimeFall = 0.1f;
        [SerializeField] private float numberOfArrow = 10;
        [SerializeField] private FireArrowFalling[] arrowPool = new FireArrowFalling[10];
        [SerializeField] private Transform[] fxHitAffactorPool = new Transform[10];

        [SerializeField] private AudioSource[] asSoundHitFx;

        private int soundHitFxIndex;

        public int SoundHitFxIndex
        {
            get
            {
                // Increments before wrapping, so the first sound played is index 1 when there are
                // several; an empty array makes the modulo throw.
                soundHitFxIndex = ++soundHitFxIndex % asSoundHitFx.Length;
                return soundHitFxIndex;
            }
        }

        protected override void InitSkill()
        {
            base.InitSkill();

            foreach (FireArrowFalling arrow in arrowPool)
            {
                // Detached so arrows and hit effects stay in world space as the hero moves.
                arrow.SetParent(null);
            }

            foreach (Transform fx in fxHitAffactorPool)
            {
                fx.SetParent(null);
            }
        }


        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }

            if (controller.isAutoMode)
            {
                FlipRotationOnCast();
            }

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        public override void ActivateTheFirstAffecter()
        {
            SoundManager.PlaySound(mainSoundFx);
            StartCoroutine(DoFallTheFireArrowCoroutine());
        }

        private System.Collections.IEnumerator DoFallTheFireArrowCoroutine()
        {
            hitIndex = 0;
            // Signed by the hero's x scale: deltaX 1 with scale -1 gives -1, so the arrows march
            // left.
            float stepX = Mathf.Abs(deltaX) * trans.localScale.x;
            // heightFall is an absolute y, not an offset from the hero.
            startPositionFall = new Vector3(trans.position.x, heightFall);
            yield return CommonStaticFields.WaitForSeconds(0.5f);

            // numberOfArrow must not exceed arrowPool's length; the defaults are 10 and 10.
            for (int i = 0; i < numberOfArrow; i++)
            {
                // With the hero at x 5 and stepX 1, arrow 2 starts at (7, 15) and falls at
                // fallSpeed to the hero's y at that moment.
                arrowPool[i].DoFallTheArrow(startPositionFall + stepX * Vector3.right * i, trans.position.y, fallSpeed);
                yield return CommonStaticFields.WaitForSeconds(delayTimeFall);
            }
        }

        public void OnArrowHitTheGround()
        {
            // The n-th landing uses effect n and arrow n's x, so it relies on the arrows landing
            // in launch order.
            fxHitAffactorPool[hitIndex].position = new Vector3(arrowPool[hitIndex].X, trans.position.y, 0);
            fxHitAffactorPool[hitIndex].gameObject.SetActive(true);
            hitIndex++;

            SoundManager.PlaySound(asSoundHitFx[SoundHitFxIndex]);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            foreach (FireArrowFalling arrow in arrowPool)
            {
                arrow.SetParent(transform);
            }
            foreach (Transform fx in fxHitAffactorPool)
            {
                fx.SetParent(transform);
            }
        }
    }
}
