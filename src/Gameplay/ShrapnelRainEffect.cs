/*
 * Rains shrapnel visuals over an area and pulses a damage collider a fixed number of times over a
 * set duration. Init unparents the effect, stores the skill and the ranges, builds a pool of 20
 * visual instances and sets the collider's layer by party. DoShrapnelEffect starts two repeating
 * invokes: one spawns a visual every 0.05 seconds at a random spot within the ranges, and the
 * other enables the collider. When the hit count runs out, every invoke on this component stops.
 * HideTheRain gathers the pooled visuals back under the effect and hides it.
 */
using UnityEngine;

namespace Gameplay
{
    public class ShrapnelRainEffect : MonoBehaviour
    {
        #region Important Params
        [SerializeField] private Transform trans;
        public Transform effectPrefab;
        private Transform[] effectPool;
        private int effectIndex;

        public GameObject collider; // damage

        private ISkill iSkill; // info to make damage

        private float rangeX;
        private float rangeY;

        private float duration;

        private float numberOfCauseDamage;
        private float numberOfCauseDamageLeft;
        #endregion

        #region Cache Variable

        public int EffectIndex
        {
            get
            {
                // Advances before returning and wraps at the pool length, so with 20 entries it
                // yields 1 to 19 and then 0, reusing the oldest visual.
                effectIndex = (effectIndex + 1) % effectPool.Length;
                return effectIndex;
            }
        }
        #endregion

        #region Implementations
        public void Init(ISkill skill, bool isAlly, float duration, int numberOfCauseDamage, float rangeX, float rangeY)
        {
            trans.SetParent(null);
            iSkill = skill;
            this.rangeX = rangeX;
            this.rangeY = rangeY;
            this.duration = duration;
            this.numberOfCauseDamage = numberOfCauseDamage;
            InitEffectPool();

            if (isAlly)
            {
                collider.layer = CommonStaticFields.allyAttackerLayer;
            }
            else
            {
                collider.layer = CommonStaticFields.enemyAttackerLayer;
            }
        }

        private void InitEffectPool()
        {
            var instantiateNumber = 20;

            effectPool = new Transform[instantiateNumber];
            for (int i = 0; i < effectPool.Length; i++)
            {
                var newEffect = Instantiate(effectPrefab);
                effectPool[i] = newEffect;
            }
        }

        private void GetEffectInstance()
        {
            effectPool[EffectIndex].position = new Vector3(trans.position.x + UnityEngine.Random.Range(-rangeX, rangeX),
                                                            trans.position.y + UnityEngine.Random.Range(-rangeY, rangeY));
            // Reads the field, which the getter call just above has already advanced, so both
            // lines touch the same instance.
            effectPool[effectIndex].gameObject.SetActive(true);
        }

        private void MakeDamage()
        {
            collider.SetActive(true);
            numberOfCauseDamageLeft--;
            if (numberOfCauseDamageLeft == 0)
            {
                // CancelInvoke without a name stops both repeating calls, so visuals stop spawning
                // with the last hit.
                CancelInvoke();
            }
        }

        public void DoShrapnelEffect(Vector3 position)
        {
            trans.position = position;
            // Reset on every cast so each rain gets the full hit count.
            numberOfCauseDamageLeft = numberOfCauseDamage;
            InvokeRepeating("GetEffectInstance", 0f, 0.05f);
            // Hits are spread evenly: a 3 second duration with 6 hits enables the collider every
            // 0.5 seconds, the first one at once.
            InvokeRepeating("MakeDamage", 0f, duration / numberOfCauseDamage);
        }

        public void OnFinishCausingDamage()
        {
            iSkill.OnFinishCausingDamage();
            collider.SetActive(false);
        }

        public void HideTheRain()
        {
            foreach (var eff in effectPool)
            {
                eff.SetParent(trans);
            }
            gameObject.SetActive(false);
        }
        #endregion
    }
}
