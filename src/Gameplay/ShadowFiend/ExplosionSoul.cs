/*
 * One soul explosion owned by SFExplosionSouls, placed and shown by Explose, that deals damage
 * through a separate hit object. Init records the soul's index, unparents it, sets the hit layer
 * by party and hides it. ActivateAffacter lets the skill scale damage for this index before
 * enabling the hit object, and trigger contacts are forwarded to the skill's AffectOnTarget.
 */
using UnityEngine;

namespace Gameplay.ShadowFiend
{
    public class ExplosionSoul : MonoBehaviour
    {
        #region Important Params
        [SerializeField]
        private SpineEffectAnimationEventTrigger fxExplose;     

        [SerializeField]
        private Transform trans;

        [SerializeField]
        private GameObject affacter;
        #endregion

        #region Cache Variable
        private SFExplosionSouls iskill;
        private int index;
        #endregion

        #region Implentations
        public void Init(SFExplosionSouls iSkill, Transform parent, bool isAlly, int index)
        {
            this.index = index;
            this.iskill = iSkill;
            trans.SetParent(parent);

            SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter, isAlly);

            fxExplose.Init(false);
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            // Colliders with no registered receiver are ignored.
            var iAffectedReceiver = ColliderDictionary.GetReceiver(col);
            if (iAffectedReceiver != null)
            {
                iskill.AffectOnTarget(iAffectedReceiver);
            }
        }

        public void Explose(Vector3 position)
        {
            trans.position = position;
            gameObject.SetActive(true);
            fxExplose.SetAnimation(true, "animation", false);
            iskill.PlayMainSfxSound();
        }

        public void OnFinishCausingDamage()
        {
            // Lets the skill settle life steal before the hit object is disabled.
            iskill.OnFinishCausingDamage();
            affacter.SetActive(false);
        }

        public void ActivateAffacter()
        {
            // Scaling comes first so that receivers hit as soon as the object is enabled get this
            // soul's factor.
            iskill.ActiveAffacter(index);
            affacter.SetActive(true);
        }
        #endregion
    }
}
