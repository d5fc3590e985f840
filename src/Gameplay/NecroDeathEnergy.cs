/*
 * Drains energy in two steps. Each cast recreates the ally and opponent lists. During the damage
 * phase AffectOnTarget only sorts receivers by party and deals nothing. OnFinishCausingDamage
 * fires a pooled projectile at each opponent, heals every ally and the caster, turns off the
 * affecter and plays the sound. When a projectile arrives, the base AffectOnTarget deals the
 * damage to the opponent at its index. If an opponent from the current list dies to a last hit
 * from this skill, the caster gains regenEffect.
 */
using UnityEngine;
using Gameplay.Necro;
using System.Collections.Generic;

namespace Gameplay
{
	public class NecroDeathEnergy : HeroSkillDamage
	{
		[SerializeField]
		private SingleValueConfig healingData;

		[SerializeField]
		private PairValueConfig regenData;

		[Header("Projectile")]
		[SerializeField]
		private GameObject projectilePrefab;
		[SerializeField]
		private Transform firePosition;

		[SerializeField]
		private SStatEffect regenEffect = default(SStatEffect);

		[SerializeField]
		private SStatEffect healingEffect = default(SStatEffect);

		/// <summary>
		/// Pool that starts with 5 projectiles and grows when all are busy.
		/// </summary>
		private List<DeathEnergyProjectile> projectiles = new List<DeathEnergyProjectile>();

		[SerializeField]
		private float projectileSpeed = 20;

		/// <summary>
		/// Recreated at each cast in SetAnimation.
		/// </summary>
		private List<ISkillAffectReceiver> allies = new List<ISkillAffectReceiver>();
		private List<ISkillAffectReceiver> opponenents = new List<ISkillAffectReceiver>();

		#region Init
		protected override void Start()
		{
			base.Start();
			InitProjectiles();
			GameplayManager.AddLastHitListener(OnLastHit);
		}

		private void OnLastHit(ISkillAffectReceiver victim, ISkillAffectReceiver killer, ISkill skillimpact)
		{
			// Both conditions are needed: the victim must be in this cast's opponent list and the
			// killing skill must be this one.
			if (opponenents.Contains(victim))
			{
				if (skillimpact == this)
				{
					print("DeathEnergy");
					statManager.GetBuffs(regenEffect);
				}
			}
		}

		private void InitProjectiles()
		{
			projectiles = new List<DeathEnergyProjectile>();
			for (int i = 0, imax = 5; i < imax; i++)
			{
				SpawnMoreProjectile();
			}
		}

		private DeathEnergyProjectile SpawnMoreProjectile()
		{
			GameObject obj = Instantiate<GameObject>(projectilePrefab);
			DeathEnergyProjectile item = obj.GetComponent<DeathEnergyProjectile>();
			projectiles.Add(item);
			item.Init(this, projectileSpeed);
			return item;
		}

		/// <summary>
		/// Returns the first inactive projectile, otherwise spawns one more.
		/// </summary>
		private DeathEnergyProjectile GetProjectile()
		{
			foreach (DeathEnergyProjectile item in projectiles)
			{
				if (item.IsActive() == false)
				{
					return item;
				}
			}
			return SpawnMoreProjectile();
		}

		#endregion

		public override void SetAffacterLayer(bool isAlly)
		{
			// The first sender always uses the world-affecter layer whatever the party;
			// AffectOnTarget then handles both parties.
			affectSenders[0].SetLayerAsWorldAffecter();
		}

		#region Set Value
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			healingEffect.value = healingData.GetIndexValue(level);

			regenEffect.value = regenData.GetValueAndDurationStats(level).value;
			regenEffect.duration = regenData.GetValueAndDurationStats(level).duration;
		}
		#endregion
		/// <summary>
		/// No stat scaling is applied, and HandleOnStatsChanged is empty, so damage stays the raw
		/// level value.
		/// </summary>
		protected override void InitStructDamages()
		{
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			skillDamages.value = damageData.GetIndexValue(skillLevel);
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			// Same party as the caster counts as an ally.
			if (affectReceiver.IsAlly == controller.isAlly)
			{
				allies.Add(affectReceiver);
			}
			else
			{
				opponenents.Add(affectReceiver);
			}
		}

		protected override void SetAnimation()
		{
			base.SetAnimation();
			allies = new List<ISkillAffectReceiver>();
			opponenents = new List<ISkillAffectReceiver>();
		}

		public override void OnFinishCausingDamage()
		{
			for (int i = 0; i < opponenents.Count; i++)
			{
				// Index i ties each projectile to opponents[i] for the later damage.
				GetProjectile().HitTarget(opponenents[i], i, firePosition);
			}
			for (int i = 0; i < allies.Count; i++)
			{
				allies[i].GetBuffs(healingEffect);
			}
			// The caster is healed along with the allies.
			statManager.GetBuffs(healingEffect);

			DeactivateTheFirstAffecter();
			PlayMainSfxSound();
		}

		public void OnProjectileReachTarget(int targetIndex)
		{
			// Guards the index against the current list, which SetAnimation replaces on each cast.
			if (targetIndex < opponenents.Count && opponenents[targetIndex] != null)
			{
				// The base version deals the actual damage.
				base.AffectOnTarget(opponenents[targetIndex]);
			}
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			// Hide projectiles and reparent them under the skill when the hero dies.
			foreach (var projectile in projectiles)
			{
				projectile.gameObject.SetActive(false);
				projectile.transform.SetParent(transform);
			}
		}
	}
}
