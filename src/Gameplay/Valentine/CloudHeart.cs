/*
 * Cloud that drops a field of lightning hearts at a point and deals damage through one trigger
 * object. Init stores the owning skill, detaches the cloud, builds a pool of poolSize hearts, sets
 * party layers and widens the trigger box to the cloud's diameter. DoLightningAtPosition moves the
 * cloud and runs a coroutine that places the hearts, starts their lightning, switches the trigger
 * on lightningCount times, stops the hearts and hides the cloud. Targets entering the trigger go
 * to the skill's AffectOnTarget, and OnFinishCausingDamage passes the finish on and turns the
 * trigger off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Valentine
{
    public class CloudHeart : MonoBehaviour, ISkillAffecter
    {
        [SerializeField]
        private GameObject heartPrefab;
        private ISkill iSkill;

        [SerializeField]
        private GameObject affacter;

        private float cloudRadius;
        private List<LightningHeart> lightningPools = new List<LightningHeart>();
        [SerializeField]
        private int poolSize = 10;
        private int lightningCount = 5;
        private float delayLightning = 0.3f;
        [SerializeField]
        private float delayActiveHeart = 0.05f;
        [SerializeField]
        private SDarkScreenEffect darkScreenEffect = new SDarkScreenEffect();
        [SerializeField]
        private SShakeScreenEffect shakeEffect = new SShakeScreenEffect();

        public void Init(ISkill iSkill, bool isAlly, float range, int lightingCount, float delay)
        {
            this.iSkill = iSkill;
            // Detaching keeps the cloud where it is dropped instead of moving with the hero.
            transform.SetParent(null);
            cloudRadius = range;
            // Each Init call adds another poolSize hearts to the pool.
            InitPool();
            this.lightningCount = lightingCount;
            this.delayLightning = delay;
            SkillAffectSender.SetGameObjectLayerBaseOnParty(gameObject, isAlly);
            SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter, isAlly);
            BoxCollider2D boxCollider2D = affacter.GetComponent<BoxCollider2D>();
            // The trigger spans the full diameter; e.g. radius 10 gives a 20-unit-wide box, with
            // its height kept.
            boxCollider2D.size = new Vector2(cloudRadius * 2, boxCollider2D.size.y);
        }

        private void InitPool()
        {
            for (int i = 0; i < poolSize; i++)
            {
                GameObject heart = Instantiate(heartPrefab);
                LightningHeart lightningHeart = heart.GetComponent<LightningHeart>();
                lightningHeart.Init();
                lightningPools.Add(lightningHeart);
            }
        }

        public void DoLightningAtPosition(Vector3 pos)
        {
            transform.position = pos;
            gameObject.SetActive(true);
            StartCoroutine(DoLightningCoroutine());
            GameplayEffector.ShowDarkScreenEffect(darkScreenEffect);
        }

        private IEnumerator DoLightningCoroutine()
        {
            // Bounds passed to GetRandomInRange for each heart's x and y offset from the drop
            // point.
            float xRadius = cloudRadius - 1;
            float yRadius = 1;
            Vector3 dropPosition = transform.position;
            foreach (var lightningHeart in lightningPools)
            {
                Vector3 pos = dropPosition + new Vector3(CommonStaticFields.GetRandomInRange(xRadius), CommonStaticFields.GetRandomInRange(yRadius));
                lightningHeart.AppearAtPos(pos);
                // Hearts appear one after another, delayActiveHeart apart; with 10 hearts and 0.05
                // s that takes 0.5 s.
                yield return CommonStaticFields.WaitForSeconds(delayActiveHeart);
            }
            int counter = lightningCount;

            // DoActiveHearts runs alongside this coroutine; the screen shake comes 0.3 s later
            // while hearts are still starting.
            StartCoroutine(DoActiveHearts());
            yield return CommonStaticFields.WaitForSeconds(0.3f);

            GameplayEffector.ShakeScreen(shakeEffect);

            // Each pass re-enables the trigger that OnFinishCausingDamage switches off; e.g. 5
            // passes at 0.3 s span 1.5 s.
            while (counter > 0)
            {
                affacter.SetActive(true);
                counter--;
                yield return CommonStaticFields.WaitForSeconds(delayLightning);
            }

            StartCoroutine(DoActiveHearts(false));
            // Gives the hearts one second to stop before the cloud is hidden.
            yield return CommonStaticFields.WaitForSeconds(1f);
            gameObject.SetActive(false);
        }

        public void OnFinishCausingDamage()
        {
            iSkill.OnFinishCausingDamage();
            affacter.SetActive(false);
        }


        public void SetAffacterStuff(ISkill affecter)
        {
           
        }
        public void OnTriggerEnter2D(Collider2D col)
        {
            // Colliders with no registered receiver give null and are skipped.
            var target = ColliderDictionary.GetReceiver(col);
            if (target != null)
                iSkill.AffectOnTarget(target);
        }

        IEnumerator DoActiveHearts(bool isActive = true)
        {
            
            foreach (var lightningHeart in lightningPools)
            {
                // The wait comes before each heart, so even the first heart waits one delay.
                yield return CommonStaticFields.WaitForSeconds(delayActiveHeart);
                if (isActive)
                    lightningHeart.DoLightning();
                else
                    lightningHeart.StopLightning();
            }
        }

        public void HideCloud()
        {
            foreach (var lightningHeart in lightningPools)
            {
                // Hearts go back under the cloud, so disabling the cloud also takes them out of
                // the active hierarchy.
                lightningHeart.transform.SetParent(transform);
            }
            gameObject.SetActive(false);
        }
    }
}
