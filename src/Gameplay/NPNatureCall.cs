/*
 * Summons temporary creeps. OnTriggerSkill does nothing unless the skill is ready; otherwise it
 * enters casting, starts the skill animation and starts the cooldown at once. Animation event "1"
 * spawns numberOfClone henchmen through the caster's own party manager with the skill level and
 * lifetime. It then places them ahead of the caster with random jitter, copies the caster's scale
 * and activates them. Event "2" ends the cast. The level config sets cooldown, clone lifetime and
 * count, and InitStructDamages replaces cooldown with the value reduced by the stat manager.
 */
using System.Collections.Generic;
using CreepSystem.Models;
using UnityEngine;

namespace Gameplay
{
	public class NPNatureCall : HeroSkill
	{
		[Space(20)]
		[Header("Skill Database")]
		[SerializeField]
		private SingleValueConfig cooldownData;

		[SerializeField]
		private SingleValueConfig cloneTimeLifeData;

		[SerializeField]
		private SingleValueConfig countData;

		[SerializeField]
		private GameObject npCreepPrefab;

		[SerializeField]
		private Transform[] spawnClonePosition;

		/// <summary>
		/// Holds only the creeps from the latest cast.
		/// </summary>
		[SerializeField]
		private List<CreepComponents> listClone;

		[SerializeField]
		private AudioSource mainSoundFx;

		[SerializeField]
		private int numberOfClone = 1;

		/// <summary>
		/// Used until a level is applied.
		/// </summary>
		private float timeLifeDuration = 10;

		#region Init
		protected override void Start()
		{
			base.Start();
			// Registers the prefab's pool member as a prototype with the shared object pool.
			GeneralObjectPool.Current.PushPrototype(npCreepPrefab.GetComponent<GeneralPoolMember>());
		}
		#endregion
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			cooldown = cooldownData.GetIndexValue(level);
			timeLifeDuration = cloneTimeLifeData.GetIndexValue(level);
			numberOfClone = (int)countData.GetIndexValue(level);
		}

		protected override void InitStructDamages()
		{
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		public override void OnTriggerSkill()
		{
			if (!isReady) return;
			// auto mode will cast forward
			if (controller.isAutoMode) FlipRotationOnCast();

			// Casting state is entered before the animation starts.
			controller.ToCastingState(this);
			SetAnimation();

			// The cooldown starts when the cast begins, not when the animation ends.
			StartCooldown();
		}

		public override void ActivateTheFirstAffecter()
		{
			SpawnCreeps();
			InitCloneObject();
			SoundManager.PlaySound(mainSoundFx);
		}

		private void SpawnCreeps()
		{
			CreepComponents npCreep = null;
			CreepId id = CreepId.NPCreep;
			// Clearing drops references to earlier creeps without killing them; they live out
			// their own lifetime.
			listClone.Clear();
			for (int i = 0; i < numberOfClone; i++)
			{
				if (controller.isAlly)
				{
					npCreep = AllyManager.Instance.SpawnHenchman(npCreepPrefab, id, skillLevel, timeLifeDuration);
				}
				else
				{
					npCreep = EnemyManager.Instance.SpawnHenchman(npCreepPrefab, id, skillLevel, timeLifeDuration);
				}
				listClone.Add(npCreep);
			}
		}

		private void InitCloneObject()
		{
			for (int i = 0; i < listClone.Count; i++)
			{
				// Base point is 4 units ahead along Direction, plus random horizontal and vertical
				// terms from GetRandomInRange(4f) and GetRandomInRange(1f).
				listClone[i].Trans.position = trans.position + Vector3.right * CommonStaticFields.GetRandomInRange(4f) + Vector3.up * CommonStaticFields.GetRandomInRange(1f) + Vector3.right * 4 * controller.Direction;
				// Copying the caster's scale makes the creep face the same way.
				listClone[i].Trans.localScale = trans.localScale;
				listClone[i].gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Kills each remaining non-null creep, then clears the list.
		/// </summary>
		private void KillActivationClone()
		{
			for (int i = 0; i < listClone.Count; i++)
			{
				if (listClone[i] != null)
				{
					listClone[i].CreepController.Die();
				}
			}
			listClone.Clear();
		}

		#region Animation
		protected virtual void SetAnimation()
		{
			var entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
			entryAtk.Event += EntryAtk_Event;
		}

		/// <summary>
		/// Reacts to the Spine events named "1" and "2"; other events are ignored.
		/// </summary>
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
		#endregion
	}
}
