/*
 * One pooled falling ice piece. Init ties it to a skill and sets its hit sender's layer by side,
 * and FallAtPosition shows it at a spot, arms the hit after 0.3 s and hides it after 2 s. When the
 * hit ends it reports to the skill and disarms the hit sender.
 */
namespace Gameplay {

    using UnityEngine;
    using Common.Utilities;
    using DG.Tweening;

    public class IceFreezeFall : MonoBehaviour{

        private ISkill skill;

        [SerializeField]
        private SkillAffectSender impacter;

        [SerializeField]
        private ParticleSystem fx_Ice;

        public void Init(ISkill skillSource, bool isAllyAttacker)
        {
            this.skill = skillSource;

            SkillAffectSender.SetGameObjectLayerBaseOnParty(impacter.gameObject, isAllyAttacker);

            impacter.SetAffacterStuff(skillSource);
        }


        public void FallAtPosition(Vector3 position)
        {
            // Clears timers left from an earlier fall, so stale calls cannot arm or hide a reused
            // piece early.
            CancelInvoke();
            transform.position = position;
            gameObject.SetActive(true);
            fx_Ice.Play();
            Invoke("EnableObject", 0.3f);
            Invoke("DisableObject", 2f);
        }

        /// <summary>
        /// Runs Init and then FallAtPosition, so the skill and side can change with each fall.
        /// </summary>
        public void FallAtPos(ISkill skillSource, bool isAlly, Vector3 position)
        {
            Init(skillSource, isAlly);
            FallAtPosition(position);
        }

        public void EnableObject()
        {
            impacter.SetActive(true);
        }

        public void OnFinishCausingDamage(){
            skill.OnFinishCausingDamage();
            impacter.SetActive(false);
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }
        
    }
}
