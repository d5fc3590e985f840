/*
 * Forwards 2D trigger hits to a skill: each collider that ColliderDictionary maps to a receiver is
 * handed to the stored skill's AffectOnTarget. One of the two setters must run before the first
 * trigger.
 */
namespace Gameplay.Combat
{
    using Gameplay;
    using UnityEngine;

    public class ThunderTurret1 : MonoBehaviour, ISkillAffecter
    {
        private Gameplay.ISkill skillSource;

        public void SetAffacterStuff(Gameplay.ISkill affecter)
        {
            skillSource = affecter;
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            var receiver = ColliderDictionary.GetReceiver(col);

            if (receiver != null)
            {
                skillSource.AffectOnTarget(receiver);
            }

        }

        public void DoLightningAtPos(Gameplay.ISkill affecter, Vector3 position)
        {
            skillSource = affecter;
        }
    }
}
