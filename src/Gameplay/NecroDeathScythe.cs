/*
 * Scythe skill in two waves. ActivateTheFirstAffecter resets the phase to 0, drops the scythe
 * offsetDrop ahead in the facing direction, darkens the screen and plays the sounds. Hits in phase
 * 0 only stun. After the first OnFinishCausingDamage, hits deal damage raised by the target's
 * missing health. The second finish converts totalCausedDamage into stolen life, resets it and
 * shakes the camera.
 */
using Gameplay.Necro;
using UnityEngine;

namespace Gameplay
{
	public class NecroDeathScythe : HeroSkillDamage
	{
		[SerializeField]
		private SingleValueConfig damageBonusOnHealthLostData;

		[SerializeField]
		private NecroScythe necroScythe;

		[SerializeField]
		private SBadEffect stunEffect;

		private int skillPharse;

		[SerializeField]
		private float offsetDrop;

		private float bonusOnHealthLost;

		[SerializeField]
		private AudioSource audioImpact;

		[SerializeField]
		private SDarkScreenEffect darkEffect = default(SDarkScreenEffect);

		#region Init
		protected override void Start()
		{
			base.Start();
			necroScythe.Init(null, controller.isAlly, this);
		}
		#endregion
		#region Set Value
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			bonusOnHealthLost = damageBonusOnHealthLostData.GetIndexValue(level);
		}
		#endregion
		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			if (skillPharse == 0)
			{
				affectReceiver.GetBadEffect(stunEffect);
			}
			else
			{
				// The struct is copied, so the health bonus never accumulates in skillDamages.
				var damagesStruct = skillDamages;
				// Example: health rate 0.4 and bonus 0.5 add (1 - 0.4) * 100 * 0.5 = 30 damage.
				damagesStruct.value += (1 - affectReceiver.GetHealthRate()) * 100f * bonusOnHealthLost;
				affectReceiver.GetDamaged(damagesStruct);
			}
		}

		public override void ActivateTheFirstAffecter()
		{
			skillPharse = 0;
			necroScythe.DamageOnPosition(trans.position + Vector3.right * controller.Direction * offsetDrop, controller.Direction);
			GameplayEffector.ShowDarkScreenEffect(darkEffect);
			PlayMainSfxSound();
			SoundManager.PlaySound(audioImpact);
		}

		public override void OnFinishCausingDamage()
		{
			// 0 to 1 ends the stun wave; reaching 2 ends the damage wave.
			skillPharse++;
			if (skillPharse > 1)
			{
				// Stolen life uses the accumulated damage, which is reset so the next cast starts
				// at zero.
				if (totalCausedDamage > 0)
				{
					statManager.StealLifeOnCausedDamage(totalCausedDamage);
					totalCausedDamage = 0;
				}
				ShakeOnHit();
			}
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			// Reparent the scythe under the skill when the hero dies.
			necroScythe.transform.SetParent(transform);
		}
	}
}
