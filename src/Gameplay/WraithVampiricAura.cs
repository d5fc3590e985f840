/*
 * Timed buff skill. Casting plays the skill animation, and animation event "1" shows the aura
 * visual for buffedDuration seconds. While that visual is active, each LifeSteal call sets the
 * health buff to lifeStealRate times the damage and fires the affecter, which gives the buff to
 * the targets it reaches. WraithKingStatsManager makes those calls for all caused damage.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Gameplay
{
    public class WraithVampiricAura : HeroSkill
    {
        [Space(30)]
        [Header("Skill Database")]
        [SerializeField] SingleValueConfig cooldownData;
        [SerializeField] SingleValueConfig lifeStealData;
        [SerializeField] SingleValueConfig durationData;

        [Space(30)]
        [SerializeField]
        SStatEffect healthBuffed = new SStatEffect();
        [SerializeField]
        float lifeStealRate = 0.1f;
        [SerializeField]
        float buffedDuration = 5f;

        [SerializeField]
        GameObject effectVisual;
        [SerializeField]
        AudioSource audio_Effect;

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // All three values come from level tables and replace the serialized defaults.
            cooldown = cooldownData.GetIndexValue(level);
            lifeStealRate = lifeStealData.GetIndexValue(level);
            buffedDuration = durationData.GetIndexValue(level);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(healthBuffed);
        }

        public override void SetAffacterLayer(bool isAlly)
        {
            // The side flag is inverted before the base sets the layer, so this affecter uses the
            // other side's layer from the one a normal attacker of this side would use.
            base.SetAffacterLayer(!isAlly);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            DeactivateBuff();
            // CancelInvoke drops any pending DeactivateBuff call; the visual has already been
            // hidden above.
            CancelInvoke();
        }

        void ActiveBuff()
        {
            effectVisual.SetActive(true);
            // DeactivateBuff is invoked by name, and the buff lasts as long as the visual stays
            // on.
            Invoke("DeactivateBuff", buffedDuration);
            SoundManager.PlaySound(audio_Effect);
        }

        void DeactivateBuff()
        {
            effectVisual.SetActive(false);
        }

        public void LifeSteal(float causedDamage)
        {
            // For example, 200 caused damage with a rate of 0.1 gives a 20 health buff. No buff is
            // given when the aura is off.
            if (effectVisual.activeSelf)
            {
                healthBuffed.value = causedDamage * lifeStealRate;
                ActivateTheFirstAffecter();
            }
        }

        protected virtual void SetAnimation()
        {
            TrackEntry atkEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            // Subscribing routes the clip's events "1" and "2" to EntryAtk_Event.
            atkEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActiveBuff();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
    }
}
