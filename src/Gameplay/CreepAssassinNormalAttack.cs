/*
 * Adds a bleed to the creep's normal attack. Each target hit is put in a bleed list, and a single
 * coroutine deals bleedDamages to every listed target once per second until each has bled
 * bleedTime times. Hitting a target that is already bleeding restarts its count instead of adding
 * a second entry. The coroutine stops and clears its handle when the list empties or the creep
 * dies, so the next hit starts a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Gameplay
{
	public class CreepAssassinNormalAttack : CreepNormalAttack
	{
        [SerializeField]
        [Tooltip("So lan nhay sat thuong doc")]
		[Header("Bleed Damage Logic")]
        [Space(20)]
		private int bleedTime = 5;
        [SerializeField]
        protected SingleValueConfig bleedDamageData;
		[SerializeField]
		protected SingleValueConfig durationData;

		[SerializeField]
        private SSkillDamages bleedDamages;

		private List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();
        private System.Collections.IEnumerator bleedCoutine;

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            bleedDamages.value = bleedDamageData.GetIndexValue(level);
            // The config value is truncated, so 4.9 gives four ticks.
            bleedTime = (int)durationData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.CreepStatsManager;
            skillDamages.skillSource = this;

			// Both damage structs share the same sources, so bleed ticks are credited to this
			// creep and skill.
			bleedDamages.characterSource = components.CreepStatsManager;
            bleedDamages.skillSource = this;

            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);

            AddBleedReceiver(affectReceiver);
        }

        private void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
			SBleedReceiver brc = new SBleedReceiver();

			int receiverCount = bleedReceiver.Count;

			for(int i = 0; i < receiverCount; i++)
			{
				brc = bleedReceiver[i];

				if(brc.IsThisReceiver(receiver))
				{
					brc.ResetBleedTime();
					// The modified entry is written back so the reset lands in the list itself.
					bleedReceiver[i] = brc;

					return;
				}
			}

			brc.receiver = receiver;
			brc.bleededTime = 0;

			bleedReceiver.Add(brc);

			StartBleedReceivers();
        }

        private void StartBleedReceivers()
        {
			// This guard keeps a single bleed coroutine running for all receivers.
			if(bleedCoutine != null) { return; }

			bleedCoutine = DoBleedReceivers();

			StartCoroutine(bleedCoutine);
        }

        private void StopBleedReceivers()
        {
			if(bleedCoutine != null)
			{
				StopCoroutine(bleedCoutine);

				bleedCoutine = null;
			}

			if(bleedReceiver.Count > 0)
			{
				bleedReceiver.Clear();
			}
        }

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			StopBleedReceivers();
		}

		private IEnumerator DoBleedReceivers()
        {
            // Ticks begin half a second after the coroutine starts and then repeat every second.
            // With bleedTime 5, a target added at the start bleeds at 0.5, 1.5, 2.5, 3.5 and 4.5
            // seconds.
            yield return CommonStaticFields.WaitForSeconds(0.5f);

			int receiverCount = bleedReceiver.Count;

            var brc = new SBleedReceiver();

            while (receiverCount > 0)
            {
				for(int i = 0; i < receiverCount; i++)
				{
                    // Null receivers are dropped, and the index is stepped back so the next entry
                    // is not skipped.
                    if(bleedReceiver[i].receiver == null)
                    {
                        bleedReceiver.RemoveAt(i);
						i--;

						receiverCount = bleedReceiver.Count;

						continue;
                    }

					brc = bleedReceiver[i];
					brc.receiver.GetDamaged(bleedDamages);
					brc.RaiseBleedTime();

					bleedReceiver[i] = brc;

					if (brc.IsBleededTimeEqual(bleedTime))
					{
						bleedReceiver.RemoveAt(i);

						i--;

						receiverCount = bleedReceiver.Count;
					}
				}

				yield return CommonStaticFields.WaitForSeconds(1.0f);

				receiverCount = bleedReceiver.Count;
			}

            StopBleedReceivers();
		}
	}
}
