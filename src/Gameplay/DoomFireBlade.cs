/*
 * Stuns each target the blade hits and puts it on a bleed list, and one coroutine then damages
 * every listed receiver once per second until it has taken bleedTime ticks. Hitting a receiver
 * that is already bleeding resets its tick count and does not add a second entry. On activation a
 * sprite is placed at the caster, shown at full alpha and faded out. Level stats set the bleed
 * damage, the tick count and the stun duration.
 */
#pragma warning disable 0414, 0108, 0649
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class DoomFireBlade : HeroSkillDamage
    {
		[SerializeField]
		private SBadEffect stunEffect;
		[SerializeField]
		private SingleValueConfig stunData;

		[SerializeField]
		private SingleValueConfig bleedDurationData;
		[SerializeField]
		private SpriteRenderer vetRenderer;
		private IEnumerator bleedCoutine;
		[SerializeField]
        [Tooltip("So lan nhay sat thuong doc")]
		[Space(20)][Header("Bleed Damage Logic")]
		private int bleedTime = 5;
		[SerializeField]
		private SSkillDamages bleedDamages = new SSkillDamages();
		[SerializeField]
		private SBadEffect poisonEffect = new SBadEffect();
		private List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();

		protected override void Start()
		{
			base.Start();
			// The sprite is detached so it stays where it was placed instead of following the
			// hero; HandleOnCharacterDie parents it back.
			vetRenderer.transform.SetParent(null);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// Each bleed tick uses the level's main damage value.
			bleedDamages.value = damageData.GetIndexValue(level);
			bleedTime = (int)bleedDurationData.GetIndexValue(level);
			stunEffect.duration = stunData.GetIndexValue(level);
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetBadEffect(stunEffect);

			AddBleedReceiver(affectReceiver);
		}

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
			PlayMainSfxSound();

			vetRenderer.transform.position = trans.position;
			vetRenderer.transform.localScale = trans.localScale;

			// Alpha goes back to full because the last fade left it at zero.
			vetRenderer.color = new Color32(255, 255, 255, 255);
			vetRenderer.gameObject.SetActive(true);
			// The fade starts after 0.5 seconds, lasts 1 second, and then hides the object.
			vetRenderer.DOFade(0, 1).SetDelay(0.5f).OnComplete(() =>
			{
				vetRenderer.gameObject.SetActive(false);
			});
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			vetRenderer.transform.SetParent(transform);
		}

		private void AddBleedReceiver(ISkillAffectReceiver receiver)
		{
			SBleedReceiver bleeder = new SBleedReceiver();
			for (int i = 0, l = bleedReceiver.Count; i < l; i++)
			{
				// The edited copy is stored back at index i; if SBleedReceiver is a value type,
				// changes to the local alone would be lost.
				bleeder = bleedReceiver[i];
				if (bleeder.IsThisReceiver(receiver))
				{
					bleeder.ResetBleedTime();
					bleedReceiver[i] = bleeder;

					return;
				}
			}

			// A new entry starts at zero ticks.
			bleeder.receiver = receiver;
			bleeder.bleededTime = 0;

			bleedReceiver.Add(bleeder);
			// Poison is applied only when a receiver is first added, not when its bleed is
			// refreshed.
			receiver.GetBadEffect(poisonEffect);

			StartBleedReceivers();
		}

		private void StartBleedReceivers()
		{
			// A non-null field means a bleed loop is already running, so only one coroutine ever
			// walks the list.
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

		private IEnumerator DoBleedReceivers()
		{
			// The first tick comes 0.5 seconds after the loop starts and later ticks follow every
			// second, so with bleedTime 5 and no refresh the ticks land at 0.5, 1.5, 2.5, 3.5 and
			// 4.5 seconds.
			yield return CommonStaticFields.WaitForSeconds(0.5f);
			int receiverCount = bleedReceiver.Count;
			SBleedReceiver bleeder = new SBleedReceiver();

			while (receiverCount > 0)
			{
				for (int i = 0; i < receiverCount; i++)
				{
					// Null receivers are dropped, and i-- with the recount keeps the index on the
					// element that moved into slot i.
					if (bleedReceiver[i].receiver == null)
					{
						bleedReceiver.RemoveAt(i);
						i--;
						receiverCount = bleedReceiver.Count;

						continue;
					}

					bleeder = bleedReceiver[i];

					bleeder.receiver.GetDamaged(bleedDamages);
					bleeder.RaiseBleedTime();
					bleedReceiver[i] = bleeder;

					// The receiver leaves the list once its tick count reaches bleedTime.
					if (bleeder.IsBleededTimeEqual(bleedTime))
					{
						bleedReceiver.RemoveAt(i);
						i--;
						receiverCount = bleedReceiver.Count;
					}
				}

				yield return CommonStaticFields.WaitForSeconds(1f);

				// The list is counted again after the wait so receivers added meanwhile get ticks;
				// when it is empty the loop ends and clears the field so the next hit starts a new
				// coroutine.
				receiverCount = bleedReceiver.Count;
			}

			StopBleedReceivers();
		}
    }
}
