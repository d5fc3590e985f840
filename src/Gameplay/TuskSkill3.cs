/*
 * Tusk's third skill summons an ice mark. The first animation event spawns a creep from a pooled
 * prefab in front of the hero, moves the first affect sender onto it, and starts a coroutine that
 * pulses the affecter once a second; the second event ends the cast. Pulses only slow movement and
 * attack speed, with values and durations from level data, and no damage struct is built. The mark
 * is removed when its health runs out, when its time is up or when the hero dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	/// =========================================================
	/// TUSK - SKILL 3
	/// =========================================================
	public class TuskSkill3 : HeroSkillDamage
	{
		[SerializeField] private SStatEffect slowEffect = new SStatEffect();
		[SerializeField] private PairValueConfig moveSlowEffectData = null;
		[SerializeField] private SStatEffect atkSlowEffect = new SStatEffect();
		[SerializeField] private PairValueConfig atkSpeedDownEffectData = null;
		[SerializeField] private SingleValueConfig timeLifeData = null;
		[SerializeField] private float aliveTime = 10;
		[SerializeField] private GameObject iceMarkPrefab = null;
		[SerializeField] private CharacterBaseStats iceMarkStat = new CharacterBaseStats();
		private CreepComponents iceMarkComponent;
		[SerializeField] private Transform spawnClonePosition = null;
		private IEnumerator effectCoroutine;

		[SerializeField] private AudioSource audio_Invoke = null;
		[SerializeField] private AudioSource audio_Idle = null;


		#region INIT:
		protected override void Start()
		{
			base.Start();
			// Registers the mark prefab with the pool so it can be spawned later.
			GeneralObjectPool.Current.PushPrototype(iceMarkPrefab.GetComponent<GeneralPoolMember>());
		}
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			cooldown = cooldownData.GetIndexValue(level);
			slowEffect.duration = moveSlowEffectData.GetValueAndDurationStats(level).duration;
			slowEffect.value = moveSlowEffectData.GetValueAndDurationStats(level).value;
			atkSlowEffect.duration = atkSpeedDownEffectData.GetValueAndDurationStats(level).duration;
			atkSlowEffect.value = atkSpeedDownEffectData.GetValueAndDurationStats(level).value;
			aliveTime = timeLifeData.GetIndexValue(level);
		}
		protected override void InitStructDamages()
		{
			// Only the cooldown is set here, reduced by the stat manager from the level's base
			// value.
			cooldown = statManager.GetCooldownRedutionStat(cooldownData.GetIndexValue(skillLevel));
		}
		#endregion INIT END.


		#region SELECT SKILL - TRIGGER SKILL:
		public override void OnTriggerSkill()
		{
			if (IsAvailable()==false) { return; }
			
			FlipRotationOnCast();
			controller.ToCastingState(this);

			SetAnimation();
			StartCooldown();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDebuffs(slowEffect);
			affectReceiver.GetDebuffs(atkSlowEffect);
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.


		private void InvokeIceMark()
		{
			SpawnClone();
			InitCloneObject();
			StartAffectOnTargets();
			SoundManager.PlaySound(audio_Invoke);
		}

		private void SpawnClone()
		{
			// Each cast overwrites the stored mark, so only the latest one is tracked.
			iceMarkComponent = EnemyManager.Instance.SpawnSpecialCreepWithStats(iceMarkPrefab, iceMarkStat);
		}
		private void InitCloneObject()
		{
			iceMarkComponent.Trans.position = spawnClonePosition.position;
			iceMarkComponent.Trans.localScale = trans.localScale;
			iceMarkComponent.gameObject.SetActive(true);

			// The sender keeps its height but is centred on the mark, so pulses come from the
			// mark's position.
			var indicatorSender = affectSenders[0].transform;
			indicatorSender.parent = iceMarkComponent.Trans;
			indicatorSender.localPosition = new Vector3(0, indicatorSender.localPosition.y, 0);
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			SoundManager.StopSound(audio_Idle);
			// Kills the most recent mark if one was spawned.
			if (iceMarkComponent != null) iceMarkComponent.CreepController.Die();
		}

		private IEnumerator DoAffectCoroutine()
		{
			var duration = aliveTime;
			SoundManager.PlaySound(audio_Idle);
			// Health is checked before each one-second wait, so a mark killed during the wait
			// still pulses once more. With aliveTime 2.5 the loop runs at 2.5, 1.5 and 0.5, giving
			// three pulses.
			while (iceMarkComponent.CreepStatsManager.CurrentStats.Health > 0 && duration > 0)
			{
				yield return CommonStaticFields.WaitForSeconds(1);
				ActivateTheFirstAffecter();
				duration--;
			}
			iceMarkComponent.CreepController.Die();
			SoundManager.StopSound(audio_Idle);
		}
		private void StartAffectOnTargets()
		{
			effectCoroutine = DoAffectCoroutine();
			StartCoroutine(effectCoroutine);
		}
		private void StopAffectOnTargets()
		{
			if (effectCoroutine != null) StopCoroutine(effectCoroutine);
		}

		protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case "1":
					InvokeIceMark();
				break;

				case "2":
					OnFinishCastingSkill();
				break;
			}
		}
	}

}
