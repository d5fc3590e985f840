/*
 * An active skill that grants a timed physical damage buff to the targets its affect senders
 * reach. Triggering it enables every sender, enters the casting state, plays the animation and
 * starts the cooldown. Animation event "1" plays the aura particles, Spine effect and sound and
 * fires the affecter, and "2" ends the cast. The cooldown comes from level data and is then
 * reduced by the stat manager.
 */
#pragma warning disable 0414, 0108, 0649
using Spine;
using UnityEngine;

namespace Gameplay
{
    public class DrowPrecisionAura : HeroSkill
    {
		[Space(30)]
		[Header("Skill Database")]
		[SerializeField]
		private SingleValueConfig cooldownData;
		[SerializeField]
		private PairValueConfig damageBuffData;

		[Header("Effect Visual")]
		[SerializeField]
        private ParticleSystem auraEffect;
        [SerializeField]
        private SpineEffectAnimationEventTrigger spineFxAura;
        [SerializeField]
        private AudioSource audio_Aura;

		[Space(30)]
        [SerializeField]
        private SStatEffect physicDamageBuffs = new SStatEffect();

        protected override void InitSkill()
		{
			base.InitSkill();
			// Passes false to the Spine aura effect's Init when the skill is set up.
			spineFxAura.Init(false);
		}

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // The cooldown is overwritten per level from cooldownData, and InitStructDamages then
            // applies the reduction stat to this value.
            cooldown = cooldownData.GetIndexValue(level);
            physicDamageBuffs.value = damageBuffData.GetValueAndDurationStats(level).value;
            physicDamageBuffs.duration = damageBuffData.GetValueAndDurationStats(level).duration;
        }

        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }

            // Every affect sender is switched on before the cast so the buff can reach targets
            // when event "1" fires.
            for (int i = 0; i < affectSenders.Count; i++)
            {
                affectSenders[i].gameObject.SetActive(true);
            }

			controller.ToCastingState(this);
			SetAnimation();
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(physicDamageBuffs);
        }

        public override void SetAffacterLayer(bool isAlly)
        {
            // The opposite party flag is passed to the base, so the sender layers are chosen for
            // the other side than the base would pick.
            base.SetAffacterLayer(!isAlly);
        }

        private void EnableEffect()
        {
            auraEffect.Play();

            // This plays the Spine animation named "animation" on the aura effect.
            spineFxAura.SetAnimation(true, "animation");

			ActivateTheFirstAffecter();

            SoundManager.PlaySound(audio_Aura);
        }

		protected virtual void SetAnimation()
		{
			TrackEntry entry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack);
			entry.Event += EntryAtk_Event;
		}

		protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case "1":
					EnableEffect();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
			}
		}
	}
}
