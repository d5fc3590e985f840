/*
 * Summons a level-based number of clones of the hero. Start registers the clone prefab, takes the
 * owner's origin stats as the clone template, and creates one spawn effect per clone. At animation
 * event "1", each clone spawns through the side's manager with the template stats and lifetime.
 * Its damage is scaled by cloneDamageFactor, it is placed at a spawn point with an effect, and it
 * is given its taken-damage multiplier. The template is then pushed to all clones again. When the
 * owner dies its clones die, and win or lose events make the hero either celebrate or die.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	public class MKArmyInvoker : HeroSkill
	{
		[Space(20)]
		[Header("Skill Database")]
		[SerializeField] private SingleValueConfig cooldownData;

		[SerializeField] private SingleValueConfig cloneCountData;
		[SerializeField] private SingleValueConfig cloneTimeLifeData;
		[SerializeField] private SingleValueConfig cloneDamagedMultiplierData;
		[SerializeField] private SingleValueConfig cloneDamageFactorData;

		[SerializeField] private GameObject clonePrefab;
		[SerializeField] private Transform[] spawnClonePosition;
		private CharacterBaseStats cloneBaseStats;
		[Header("Sound Effect")]
		[SerializeField] private AudioSource audio_Spawn;
		[SerializeField] private GameObject fxInvokePrefab;

		[Space(20)]
		[SerializeField] private int numberOfClone = 2;
		[SerializeField] private float aliveTime = 10;
		[SerializeField] private float damagedFactor = 1;
		[SerializeField] private float cloneDamageFactor = 1;
		[SerializeField] private CreepComponents[] listClone = new CreepComponents[2];

		private List<SpineEffectAnimationEventTrigger> fxInvokePool = new List<SpineEffectAnimationEventTrigger>();

		protected override void Start()
		{
			base.Start();
			GeneralObjectPool.Current.PushPrototype(clonePrefab.GetComponent<GeneralPoolMember>());
			cloneBaseStats = statManager.OriginStats;
			InitFxInvokePool();
		}

		private void InitFxInvokePool()
		{
			fxInvokePool = new List<SpineEffectAnimationEventTrigger>();
			// The pool size is numberOfClone at the time Start runs.
			for (int i = 0; i < numberOfClone; i++)
			{
				var newFx = Instantiate(fxInvokePrefab);
				var fxComponent = newFx.GetComponent<SpineEffectAnimationEventTrigger>();
				fxComponent.Init();
				fxInvokePool.Add(fxComponent);
			}
		}

		/// <summary>
		/// Returns the first inactive effect, or null when every pooled effect is active.
		/// </summary>
		private SpineEffectAnimationEventTrigger GetFxInvoke()
		{
			foreach (SpineEffectAnimationEventTrigger fx in fxInvokePool)
			{
				if (!fx.IsActive)
				{
					return fx;
				}
			}

			return null;
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);

			cooldown = cooldownData.GetIndexValue(level);
			numberOfClone = (int) cloneCountData.GetIndexValue(level);
			aliveTime = cloneTimeLifeData.GetIndexValue(level);
			// The array is reallocated to the new count, so HandleOnCharacterDie only sees clones
			// stored after this call.
			listClone = new CreepComponents[numberOfClone];
			damagedFactor = cloneDamagedMultiplierData.GetIndexValue(level);
			cloneDamageFactor = cloneDamageFactorData.GetIndexValue(level);
		}

		protected override void InitStructDamages()
		{
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		//================Skill Overide=================//
		public override void OnTriggerSkill()
		{
			// Gated by IsAvailable rather than isReady, unlike the other skills shown here.
			if (!IsAvailable())
			{
				return;
			}

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			StartCooldown();
			SetAnimation();
		}

		public override void ActivateTheFirstAffecter()
		{
			SpawnClone();
			SetCloneStats();
			SoundManager.PlaySound(audio_Spawn);
		}

		private void SpawnClone()
		{
			CreepComponents clone = null;

			// Recomputed each cast from the owner's current origin damage: 100 damage with factor
			// 0.5 gives clones 50.
			cloneBaseStats.Damage = statManager.OriginStats.Damage*cloneDamageFactor;

			for (int i=0;i<numberOfClone;i++)
			{
				if (controller.isAlly)
				{
					clone = AllyManager.Instance.SpawnSpecialCreepWithStats(clonePrefab, cloneBaseStats, aliveTime);
				}
				else
				{
					clone = EnemyManager.Instance.SpawnSpecialCreepWithStats(clonePrefab, cloneBaseStats, aliveTime);
				}

				listClone[i] = clone;
				// Spawn points are reused cyclically: three clones with two points use points 0,
				// 1, 0.
				var spawnPos = spawnClonePosition[i % spawnClonePosition.Length].position;
				clone.Trans.position = spawnPos;
				var spineFx = GetFxInvoke();
				spineFx.position = spawnPos;
				spineFx.SetAnimation(true, "animation");
				clone.GetComponent<MKCloneStatManager>().SetDamagedMulti(damagedFactor);
			}
		}

		private void SetCloneStats()
		{
			for (int i = 0; i < listClone.Length; i++)
			{
				// Passes -1 as the lifetime, matching MKCloneStatManager.GetBaseStats' default.
				// That override also raises a PhysicDamages change event.
				listClone[i].CreepStatsManager.GetBaseStats(cloneBaseStats, -1);
			}
		}

		//===================Character event handle=================//
		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			CancelInvoke();

			for (int i = 0; i < listClone.Length; i++)
			{
				if (listClone[i] != null)
				{
					listClone[i].CreepController.Die();
				}
			}
		}

		//===================GamePlay Event Handle=============//
		public override void GameplayEventCallback(EGameplayEvents receivedEvent)
		{
			// Runs for every received event, including ones the switch does not handle.
			controller.StopMoving();

			switch (receivedEvent)
			{
				// On an ally win, the ally-side hero celebrates and cancels pending invokes while
				// the enemy-side hero dies. AllyLose mirrors this.
				case EGameplayEvents.AllyWin:
					if (controller.isAlly)
					{
						controller.ToVictoryState();
						CancelInvoke();
					}
					else
					{
						controller.Die();
					}
					break;
				case EGameplayEvents.AllyLose:
					if (!controller.isAlly)
					{
						controller.ToVictoryState();
						CancelInvoke();
					}
					else
					{
						controller.Die();
					}
					break;
			}    }

		//==============================Animation Event=============================//
		protected virtual void SetAnimation()
		{
			var newTrackEntry = controller.SetAnimation("Skill 3", AnimationType.None, false);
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
