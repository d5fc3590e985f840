/*
 * Drops a trap near the closest target. AffectOnTarget does not call the base version, so
 * receivers the trap touches are only stunned and registered for bleeding with a poison effect.
 * When the trap reports OnFinishCausingDamage, a coroutine waits 0.5 s and then deals bleedDamages
 * to every registered receiver once per second. Each receiver is removed after bleedTime hits, and
 * the coroutine ends once the list is empty. A receiver hit again while still listed has its hit
 * count reset instead of being added twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Gameplay
{
	public class NPLaoNguc : HeroSkillDamage
	{
		[SerializeField]
		private SingleValueConfig stunData;

		[SerializeField]
		private SingleValueConfig durationData;

		[SerializeField]
		private NatureProphet.LaoNguc laoNguc;

		/// <summary>
		/// Handle of the running bleed coroutine; non-null means a bleed loop is already in
		/// progress.
		/// </summary>
		private IEnumerator bleedCoutine;

		[SerializeField]
		private SBadEffect stunEffect = default(SBadEffect);

		[Space(20)]
		[Header("Bleed Damage Logic")]
		[SerializeField]
		[Tooltip("So lan nhay sat thuong doc")]
		private int bleedTime = 5;

		[SerializeField]
		private SSkillDamages bleedDamages = default(SSkillDamages);

		[SerializeField]
		private SBadEffect poisonEffect = default(SBadEffect);
		/// <summary>
		/// Receivers read from this list are written back by index after each change.
		/// </summary>
		private List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();

		#region Init
		protected override void Start()
		{
			base.Start();
			// The trap gets a null parent, so it lives detached in the scene.
			laoNguc.Init(this, null, controller.isAlly, stunEffect.duration);
		}
		#endregion
		#region Set Value
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			stunEffect.duration = stunData.GetIndexValue(level);
			bleedTime = (int)durationData.GetIndexValue(level);
			// The poison lasts bleedTime seconds, matching one hit per second (5 hits gives 5 s).
			poisonEffect.duration = bleedTime;
		}
		#endregion
		/// <summary>
		/// Fills bleedDamages instead of skillDamages, so damageData scales the bleed hits.
		/// </summary>
		protected override void InitStructDamages()
		{
			bleedDamages.characterSource = components.HeroStatsManager;
			bleedDamages.skillSource = this;
			// The raw level value is used; HandleOnStatsChanged is empty, so later stat changes do
			// not rescale it.
			bleedDamages.value = damageData.GetIndexValue(skillLevel);
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			AddBleedReceiver(affectReceiver);
			affectReceiver.GetBadEffect(stunEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			laoNguc.DropTrap(FindTargetToFallTheSkill());
			PlayMainSfxSound();
		}

		public override void OnFinishCausingDamage()
		{
			StartBleedReceivers();
		}

		private void AddBleedReceiver(ISkillAffectReceiver receiver)
		{
			var bleedStructure = new SBleedReceiver();
			// Linear search by receiver; a match restarts its count at zero and is stored back at
			// index j before the poison is reapplied.
			for (int i = bleedReceiver.Count, j = 0; j < i; j++)
			{
				bleedStructure = bleedReceiver[j];
				if (bleedStructure.IsThisReceiver(receiver))
				{
					bleedStructure.ResetBleedTime();
					bleedReceiver[j] = bleedStructure;
					receiver.GetBadEffect(poisonEffect);
					return;
				}
			}
			// A new receiver starts with zero bleed hits.
			bleedStructure.receiver = receiver;
			bleedStructure.bleededTime = 0;
			bleedReceiver.Add(bleedStructure);
			receiver.GetBadEffect(poisonEffect);
		}

		private void StartBleedReceivers()
		{
			// Only one loop runs; receivers added while it runs are picked up because it rereads
			// Count after each wait.
			if (bleedCoutine != null)
			{
				return;
			}

			bleedCoutine = DoBleedReceivers();
			StartCoroutine(bleedCoutine);
		}

		private void StopBleedReceivers()
		{
			if (bleedCoutine != null)
			{
				StopCoroutine(bleedCoutine);
				bleedCoutine = null;
			}
		}

		IEnumerator DoBleedReceivers()
		{
			yield return CommonStaticFields.WaitForSeconds(0.5f);
			int receiverCount = bleedReceiver.Count;
			SBleedReceiver sBleedReceiver = new SBleedReceiver();
			// Continues while any receiver remains.
			while (receiverCount > 0)
			{
				for (int i = 0; i < receiverCount; i++)
				{
					// A null receiver is dropped, and i is stepped back so the element that shifts
					// into slot i is not skipped.
					if (bleedReceiver[i].receiver == null)
					{
						bleedReceiver.RemoveAt(i);
						i--;
						receiverCount = bleedReceiver.Count;
						continue;
					}
					sBleedReceiver = bleedReceiver[i];
					sBleedReceiver.receiver.GetDamaged(bleedDamages);
					sBleedReceiver.RaiseBleedTime();
					bleedReceiver[i] = sBleedReceiver;
					// Example: with bleedTime 5, a receiver is hit at about 0.5, 1.5, 2.5, 3.5 and
					// 4.5 s after the trap finishes, then removed.
					if (sBleedReceiver.IsBleededTimeEqual(bleedTime))
					{
						bleedReceiver.RemoveAt(i);
						i--;
						receiverCount = bleedReceiver.Count;
					}
				}
				yield return CommonStaticFields.WaitForSeconds(1f);
				receiverCount = bleedReceiver.Count;
			}
			// Clearing the handle lets the next trap start a new loop.
			StopBleedReceivers();
		}

		/// <summary>
		/// Prefers the nearest targetable hero of the opposing party, then the nearest army unit,
		/// else falls back to a fixed point ahead.
		/// </summary>
		private Vector3 FindTargetToFallTheSkill()
		{
			Transform nearTarget = null;
			Vector3 dropPoint = trans.position;
			if (controller.isAlly)
			{
				nearTarget = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				if (nearTarget != null)
				{
					dropPoint = nearTarget.position;
				}
				else
				{
					nearTarget = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
					if (nearTarget != null)
					{
						dropPoint = nearTarget.position;
					}
				}
			}
			else
			{
				nearTarget = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				if (nearTarget != null)
				{
					dropPoint = nearTarget.position;
				}
				else
				{
					nearTarget = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
					if (nearTarget != null)
					{
						dropPoint = nearTarget.position;
					}
				}
			}
			// Fallback when nothing was found or the target is farther than horizontalRange: the
			// point is horizontalRange along the sign of localScale.x, with z set to 0. Example: x
			// 10, range 8, negative scale gives x 2.
			if (nearTarget == null || Mathf.Abs(trans.position.x - dropPoint.x) > horizontalRange)
			{
				dropPoint = new Vector3(trans.position.x + Mathf.Sign(trans.localScale.x) * horizontalRange, trans.position.y);
			}
			return dropPoint;
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			// Reparent the detached trap under the skill when the hero dies.
			laoNguc.transform.SetParent(transform);
		}
	}
}
