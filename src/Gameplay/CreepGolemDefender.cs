/*
 * Gives the golem a one-time defensive stance. A health listener marks the skill ready once health
 * falls to half or below. Triggering it enters casting, plays the stance animation and applies the
 * armor, magic resist and effect resist buffs. isInDefender is set on trigger and cleared only in
 * Start, so the stance can run only once per instance.
 */
using UnityEngine;

namespace Gameplay
{
	public class CreepGolemDefender : CreepSkill
	{
		private bool isInDefender;

		[SerializeField]
		private SStatEffect armorBuff;
		[SerializeField]
		private SStatEffect magicResistBuff;
		[SerializeField]
		private SStatEffect effecResistBuff;

		protected void OnHealthChangedHandler()
		{
			if(statManager.GetHealthRate() <= 0.5f)
			{
				isReady = true;
			}
		}

		protected override void Start()
		{
			base.Start();

			statManager.AddHealthChangedListener(OnHealthChangedHandler, true);

			isInDefender = false;
			isReady = false;
		}

		void OnDisable()
		{
			statManager.AddHealthChangedListener(OnHealthChangedHandler, false);
		}

		public override bool IsAvailable()
		{
			return isReady && !isInDefender;
		}

		public override void OnTriggerSkill()
		{
			if (!IsAvailable()) { return; }

			isInDefender = true;

			controller.ToCastingState(this);

			SetAnimation();

			statManager.GetBuffs(armorBuff);
			statManager.GetBuffs(magicResistBuff);
			statManager.GetBuffs(effecResistBuff);
		}

		protected void SetAnimation()
        {
            animSpine.SetAnimation(0, "Skill 50%", false);
        }
	}
}
