/*
 * Summons two wolf henchmen for a level-based lifetime. At animation event "1", existing wolves
 * are killed and the pending timed kill is cancelled. Two new wolves then spawn through the
 * owner's side manager and are placed, mirrored to the hero's facing and activated. They get the
 * passive's attack speed and damage bonuses, and a new timed kill is scheduled. If the shapeshift
 * ultimate is active, the new wolves also get its buffs for the remaining time. The ultimate
 * itself calls ActiveBuffs when it starts. The buff objects arrive from LycanShapeShift through
 * GetBuffsStats.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	public class LycanSummonWolves : HeroSkill
	{
		[Space(20)]
		[Header("Skill Database")]
		[SerializeField] private SingleValueConfig cooldownData;
		[SerializeField] private SingleValueConfig cloneTimeLifeData;
		
		[SerializeField] private LycanFeralImpulse lycanPassive;
		[SerializeField] private LycanShapeShift lycanUltimate;

		[SerializeField] private GameObject wolvePrefab;
		[SerializeField] private Transform[] spawnClonePosition;
		[SerializeField] private List<CreepComponents> listClone;

		[SerializeField] private AudioSource mainSoundFx;

		private float timeLifeDuration = 10;

		private SStatEffect moveSpeedBuffs;
		private SStatEffect critRateBuffs;
		private SStatEffect critDamageBuffs;

		protected override void Start()
		{
			base.Start();
			// Registers the wolf prefab's pool member as a prototype in the shared object pool
			// before any spawn.
			GeneralObjectPool.Current.PushPrototype(wolvePrefab.GetComponent<GeneralPoolMember>());
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);

			cooldown = cooldownData.GetIndexValue(level);
			timeLifeDuration = cloneTimeLifeData.GetIndexValue(level);
		}

		protected override void InitStructDamages()
		{
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		public override void OnTriggerSkill()
		{
			if (!isReady)
			{
				return;
			}

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			SetAnimation();
			StartCooldown();
		}

		public override void ActivateTheFirstAffecter()
		{
			// Old wolves die and the list is cleared first. The old scheduled kill is then
			// cancelled so it cannot end the new wolves early.
			KillActivationClone();
			CancelInvoke("KillActivationClone");

			SpawnCreeps();
			InitCloneObject();
			SetCloneStats();
			Invoke("KillActivationClone", timeLifeDuration);

			if (lycanUltimate.DurationLeft > 0)
			{
				ActiveBuffs(lycanUltimate.DurationLeft);
			}

			SoundManager.PlaySound(mainSoundFx);
		}

		private void SpawnCreeps()
		{
			CreepComponents creep = null;
			CreepSystem.Models.CreepId cloneID = CreepSystem.Models.CreepId.LycanWolf;
			// Always spawns two wolves, so spawnClonePosition needs at least two entries for
			// InitCloneObject's index.
			for (int i = 0; i < 2; i++)
			{
				if (controller.isAlly)
				{
					creep = AllyManager.Instance.SpawnHenchman(wolvePrefab, cloneID, skillLevel);
				}
				else
				{
					creep = EnemyManager.Instance.SpawnHenchman(wolvePrefab, cloneID, skillLevel);
				}

				listClone.Add(creep);
			}
		}

		private void InitCloneObject()
		{
			for (int i = 0; i < listClone.Count; i++)
			{
				listClone[i].Trans.position = spawnClonePosition[i].position;
				// Copying the hero's localScale makes the wolves face the same way as the hero.
				listClone[i].Trans.localScale = trans.localScale;
                
				listClone[i].gameObject.SetActive(true);
			}
		}

		private void SetCloneStats()
		{
			for (int i = 0; i < listClone.Count; i++)
			{
				listClone[i].CreepStatsManager.ChangeOriginStats(ECharacterStat.AttackSpeed, lycanPassive.AtkSpeedBonus);
				listClone[i].CreepStatsManager.ChangeOriginStats(ECharacterStat.PhysicDamages, lycanPassive.PhysicDamageBonus);
			}
		}

		private void KillActivationClone()
		{
			for (int i = 0; i < listClone.Count; i++)
			{
				// Exceptions from Die are swallowed per wolf, so the loop continues and the list
				// is always cleared.
				try
				{
					listClone[i].CreepController.Die();
				}
				catch (System.Exception)
				{
					//do nothing
				}
			}

			listClone.Clear();
		}

		/// <summary>
		/// Called with the ultimate's full duration when it starts, and with DurationLeft for
		/// wolves spawned mid-form. It overwrites the shared buff objects' durations before
		/// applying them.
		/// </summary>
		public void ActiveBuffs(float duration)
		{
			moveSpeedBuffs.duration = duration;
			critRateBuffs.duration = duration;
			critDamageBuffs.duration = duration;

			for (int i = 0; i < listClone.Count; i++)
			{
				listClone[i].StatsManager.GetBuffs(moveSpeedBuffs);
				listClone[i].StatsManager.GetBuffs(critRateBuffs);
				listClone[i].StatsManager.GetBuffs(critDamageBuffs);
			}
		}

		public void GetBuffsStats(SStatEffect moveSpeedBuffs, SStatEffect critRateBuffs, SStatEffect critDamageBuffs)
		{
			this.moveSpeedBuffs = moveSpeedBuffs;
			this.critRateBuffs = critRateBuffs;
			this.critDamageBuffs = critDamageBuffs;
		}

		//=================================Animation event============================//
		protected virtual void SetAnimation()
		{
			var newTrackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
			newTrackEntry.Event += EntryAtk_Event;
		}

		protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case "1":
					ActivateTheFirstAffecter();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
			}
		}
	}
}
