/*
 * Sends out spirits that wander around the hero and hit foes, then heals the hero by a share of
 * the damage each spirit dealt. The spirits are created once at Start. Each cast resets the
 * per-spirit damage and runs a coroutine that launches them one by one, waits for duration, then
 * recalls them one by one. Hits arrive with a spirit's index, and damage reports are credited to
 * the last recorded index. A returning spirit is hidden and its share is healed, and the return of
 * the last one fades out the loop sound.
 */
namespace Gameplay {
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Common.Utilities;
    using GameConfigs;
    using DG.Tweening;

    public class DPRevengeGhost : HeroSkillDamage{

        [SerializeField]
        private DPGhost ghostPrefab;

        //config data
        [SerializeField]
        private SingleValueConfig ghostCountData;
        [SerializeField]
        private SingleValueConfig regenData;


        private IEnumerator dropGhostsCoroutine;
        private List<DPGhost> ghostPools = new List<DPGhost>();

        //so luong linh hon
        private int ghostCount;
        private float[] causedDamageByGhosts;
        //ti le hoi boi damage gay ra
        private float regenRate;

        private int lastIndex;

        [SerializeField]
        private float ghostSpeed;
        [SerializeField]
        private float ghostRototaSpeed;
        [SerializeField]
        private float delayDropGhost = 0.2f;
        [SerializeField]
        private float duration;
        [SerializeField]
        private Vector2 ghostFlyRange;
        [SerializeField]
        private AudioSource asLoop;

        [SerializeField]
        private SStatEffect healBuff = new SStatEffect();
    
        protected override void Start()
        {
            base.Start();

            InstantiateGhosts();
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            ghostCount = (int)ghostCountData.GetIndexValue(level);
            regenRate = regenData.GetIndexValue(level);
        }

        /// <summary>
        /// The pool size is ghostCount as it stands when Start runs.
        /// </summary>
        void InstantiateGhosts()
        {
            DPGhost ghost;
            for(int i = 0; i < ghostCount; i++)
            {
                ghost = Instantiate(ghostPrefab);
                ghost.Init(i, this, trans, controller.isAlly, ghostSpeed, ghostFlyRange, ghostRototaSpeed);
                ghostPools.Add(ghost);
            }
        }

        void GenerateGhost()
        {
            // A fresh array for each cast, so each spirit's heal covers only this cast.
            causedDamageByGhosts = new float[ghostCount];
            StopDroppingGhosts();
            dropGhostsCoroutine = DoDropGhost();
            StartCoroutine(dropGhostsCoroutine);
        }

        void StopDroppingGhosts()
        {
            if (dropGhostsCoroutine != null)
            {
                StopCoroutine(dropGhostsCoroutine);
            }
        }

        /// <summary>
        /// With 3 spirits, a 0.2 s delay and a 5 s duration, the launches come at 0, 0.2 and 0.4 s
        /// and the recalls at 5.6, 5.8 and 6.0 s.
        /// </summary>
        IEnumerator DoDropGhost()
        {
            foreach(DPGhost ghost in ghostPools){
                ghost.StartFly();
                yield return CommonStaticFields.WaitForSeconds(delayDropGhost);
            }

            yield return CommonStaticFields.WaitForSeconds(duration);

            foreach(DPGhost ghost in ghostPools){
                ghost.StopFly();
                yield return CommonStaticFields.WaitForSeconds(delayDropGhost);
            }
        }

        public override void ActivateTheFirstAffecter()
        {
            GenerateGhost();
            PlayMainSfxSound();
            asLoop.volume = 1f;
            SoundManager.PlaySound(asLoop);
        }

        public void AffectOnTarget(ISkillAffectReceiver target, int ghostIndex){
            // The index is stored before the hit is applied; ReportTakenDamage reads it.
            this.lastIndex = ghostIndex;
            AffectOnTarget(target);
        }

        public override void ReportTakenDamage(float value){
            causedDamageByGhosts[lastIndex] += value;
        }

        public void HideGhost(int ghostIndex)
        {
            ghostPools[ghostIndex].SetActive(false);
            // The heal is this spirit's damage times regenRate: 200 damage at 0.1 gives 20, and
            // zero damage gives no buff.
            healBuff.value = causedDamageByGhosts[ghostIndex] * regenRate;
            if(healBuff.value > 0){
                statManager.GetBuffs(healBuff);
            }

            // The last pooled spirit is recalled last, so its return ends the loop sound with a
            // 0.5 s fade.
            if(ghostIndex == ghostPools.Count - 1)
            {
                asLoop.DOFade(0, 0.5f).OnComplete(()=> { SoundManager.StopSound(asLoop); });
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            StopDroppingGhosts();
            SoundManager.StopSound(asLoop);
            // Hides and reparents every spirit so none keeps flying after death.
            foreach (var ghost in ghostPools)
            {
                ghost.SetActive(false);
                ghost.SetParent(this.transform);
            }
        }
    }
}
