/*
 * A pooled beam effect that plays a Spine animation once at a given position. While it is active,
 * it forwards every affect receiver entering its trigger to the owning skill. When the animation
 * completes, the beam tells the skill to settle its damage and hides itself. It is shared by
 * LunaEclipse, which casts many of them, and by LunaLucentBeam, which casts one.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Gameplay
{
    public class LunaFxSkill13 : MonoBehaviour, ISkillAffecter
    {
        [SerializeField]
        Transform trans;
        [SerializeField]
        SkeletonAnimation fxAnim;

        ISkill affecter;

        public void InitFx(ISkill affecter, bool isAllyAttacker)
        {
            // The beam is detached so that strikes stay at their world positions.
            trans.SetParent(null);
            this.affecter = affecter;
            if (isAllyAttacker)
            {
                gameObject.layer = CommonStaticFields.allyAttackerLayer; //ally bullet
            }
            else
            {
                gameObject.layer = CommonStaticFields.enemyAttackerLayer;
            }
        }

       public void OnTriggerEnter2D(Collider2D col)
        {
            ISkillAffectReceiver skillAffectReceiver;
            if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out skillAffectReceiver))
            {
                // Unlike LunaFxBullet this does not disable itself on a hit, so every receiver
                // inside the beam during the animation is affected.
                affecter.AffectOnTarget(skillAffectReceiver);
            }
        }

        public void SetAffacterStuff(ISkill affecter)
        {

        }

        public void CastAtPosition(Vector3 position)
        {
            trans.position = position;
            gameObject.SetActive(true);

            // A new track entry is created on each cast, and the completion handler is attached to
            // that entry.
            fxAnim.AnimationState.SetAnimation(0, "animation", false).Complete += LunaFxSkill13_Complete;
        }

        void LunaFxSkill13_Complete(TrackEntry trackEntry)
        {
            // The damage is settled before the object is hidden.
            affecter.OnFinishCausingDamage();
            gameObject.SetActive(false);
        }
    }
}
