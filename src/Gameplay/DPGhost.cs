/*
 * Moves one spirit of the revenge skill. While wandering it steers toward random points near the
 * hero and picks a new point on arrival; while returning it steers toward the hero and asks the
 * skill to hide it once it reaches the hero's x. Each frame the current direction is blended
 * toward the goal and drives the Rigidbody2D velocity. Hits are forwarded to the skill with this
 * spirit's index so the damage can be credited to it.
 */
namespace Gameplay {

    using UnityEngine;
    using Common.Utilities;
    using DG.Tweening;

    public class DPGhost : MonoBehaviour, ISkillAffecter{

        private DPRevengeGhost skill;
        
        [SerializeField]
        private Transform trans;
        [SerializeField]
        private Transform fxTrans;
        private Transform heroTransform;
        [SerializeField]
        private Rigidbody2D rigid2d;

        private float maxSpeed;
        private float currentSpeed;
        private float rotateSpeed = 5f;
        private int ghostIndex;
        /// <summary>
        /// 0 means wandering, 1 means returning.
        /// </summary>
        private int currentState;

        private Vector2 range;

        [SerializeField]
        private Vector3 theNextDes;
        [SerializeField]
        private Vector2 currentDir;

        /// <summary>
        /// The index must match this spirit's slot in the skill's pool, because HideGhost and
        /// damage crediting both use it.
        /// </summary>
        public void Init(int index, DPRevengeGhost source, Transform heroTransform, bool isAlly, float speed, Vector2 range, float rototaSpeed){
            this.skill = source;
            this.heroTransform = heroTransform;
            this.maxSpeed = speed;
            this.ghostIndex = index;
            this.range = range;
            this.rotateSpeed = rototaSpeed;
            SkillAffectSender.SetGameObjectLayerBaseOnParty(this.gameObject, isAlly);
        }

        public void SetAffacterStuff(ISkill affecter){
            
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            ISkillAffectReceiver target;
            // Colliders that are not in the receiver dictionary are ignored.
            if(ColliderDictionary.skillAffectReceiver.TryGetValue(col, out target)){
                skill.AffectOnTarget(target, ghostIndex);
            }
            else{
                return;
            }
        }

        public void StartFly()
        {
            SelectNewDest();
            currentState = 0;
            // The first goal is picked around the hero, then the spirit is placed at the hero and
            // shown.
            trans.position = heroTransform.position;
            this.gameObject.SetActive(true);
        }

        public void StopFly()
        {
            currentState = 1;
        }

        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        void Update(){
            switch (currentState)
            {
                case 0:
                    Fly();
                    break;
                case 1:
                    BackToPool();
                    break;
            }
            FlipFxToCurrentDir();
            UpdateCurrentSpeed();
        }

        void Fly()
        {
            Vector3 dir = theNextDes - trans.position;
            // Blending by deltaTime times rotateSpeed turns the spirit gradually and gives curved
            // paths; a higher rotateSpeed turns it faster.
            currentDir = Vector2.Lerp(currentDir, dir, Time.deltaTime * rotateSpeed);
            rigid2d.velocity = currentDir.normalized * currentSpeed;
            if (RangeToDest() < 0.5f)
                SelectNewDest();
        }

        void BackToPool()
        {
            Vector3 dir = heroTransform.position - trans.position;
            currentDir = Vector2.Lerp(currentDir, dir, Time.deltaTime * rotateSpeed);
            rigid2d.velocity = currentDir.normalized * currentSpeed;
            // Only the x distance counts, so a spirit directly above or below the hero also ends
            // its return.
            if (Mathf.Abs(trans.position.x - heroTransform.position.x) < 0.5f)
                skill.HideGhost(ghostIndex);
        }

        void SelectNewDest()
        {
            // The goal lies within ±range.x and ±range.y of where the hero is at the moment it is
            // chosen.
            theNextDes = heroTransform.position + new Vector3(UnityEngine.Random.Range(-range.x, range.x), UnityEngine.Random.Range(-range.y, range.y));
        }

        float RangeToDest()
        {
            return Vector3.Magnitude(trans.position - theNextDes);
        }

        void FlipFxToCurrentDir()
        {
            // An x of exactly zero leaves the facing unchanged.
            if (currentDir.x > 0 && fxTrans.localScale.x < 0)
                fxTrans.localScale = Vector3.one;
            else if (currentDir.x < 0 && fxTrans.localScale.x > 0)
                fxTrans.localScale = new Vector3(-1,1,1);
        }

        void UpdateCurrentSpeed()
        {
            if(currentState == 0)
            {
                // Wandering speed eases toward the distance to the goal times maxSpeed over
                // range.x: with maxSpeed 10 and range.x 4, a spirit 2 units away aims at 5. The
                // result is clamped to 5..maxSpeed.
                currentSpeed = Mathf.Lerp(currentSpeed, RangeToDest() * maxSpeed / range.x, Time.deltaTime * 2f);
                currentSpeed = Mathf.Clamp(currentSpeed, 5f, maxSpeed);
            }
            else if(currentState == 1)
            {
                // Returning speed aims inversely at the distance from the last wander goal: with
                // maxSpeed 10 and range.x 4, 8 units away gives 5, and closer gives more, up to
                // maxSpeed.
                currentSpeed = Mathf.Lerp(currentSpeed, maxSpeed * range.x / RangeToDest(), Time.deltaTime * 2f);
                currentSpeed = Mathf.Clamp(currentSpeed, 5f, maxSpeed);
            }
        }

        public void SetParent(Transform parent)
        {
            trans.SetParent(parent);
        }
    }
}
