/*
 * Connects the shared stats logic to a hero. It reads the hero's side from the controller,
 * registers the hero's MecanimBox collider as an effect receiver on Start, and regenerates health
 * once per second while health is above zero. Pull, push and knock effects are ignored while
 * IsEffectResist is set; otherwise the base stats update runs and the controller's matching
 * movement coroutine starts. Running out of health kills the hero through the controller and stops
 * regeneration. Silence locks skills for a duration and then releases them.
 */
using UnityEngine;
using System.Collections;

namespace Gameplay
{
	public class HeroStatsManager : StatsManager
	{
		[Space(10)]
		[SerializeField]
		HeroComponents heroComponents;
		protected HeroController controller;
		protected HeroSkillManager skillManager;

		[Space(5)]
		IEnumerator getPullCoroutine;
		IEnumerator getPushCoroutine;
		IEnumerator healthRegenCoroutine;

		public override bool IsAlly {	get { return controller.isAlly; } }

		protected override void Awake()
		{
			base.Awake();
			// Read after base.Awake, so the components are ready before Start and before any
			// effects arrive.
			controller =  heroComponents.HeroController;
			skillManager = heroComponents.HeroSkillManager;
		}

		protected override void Start()
		{
			base.Start();
			ColliderDictionary.AddAffectReceiver(heroComponents.MecanimBox, this);
			StartRegenHealth();
		}

		protected override void OnRunOutOfHeal()
		{
			base.OnRunOutOfHeal();
			// The hero dies first, and then regeneration is stopped.
			controller.Die();
			StopHealthRegen();
		}

		public override void GetPulled(SPullEffect pullStruct)
		{
			if(IsEffectResist)
			{
				return;
			}
			
			base.GetPulled(pullStruct);
			getPullCoroutine = controller.GetPullEffect(pullStruct);
			StartCoroutine(getPullCoroutine);
		}

		public override void GetPushed(SPushEffect pushStruct)
		{
			if(IsEffectResist)
			{
				return;
			}
			
			base.GetPushed(pushStruct);
			getPushCoroutine = controller.GetPushEffect(pushStruct);
			StartCoroutine(getPushCoroutine);
		}

		public override void GetKnocked(SKnockEffect knockStruct)
		{
			if(IsEffectResist)
			{
				return;
			}
			
			base.GetKnocked(knockStruct);
			StartCoroutine(controller.GetKnockEffect(knockStruct));
		}

		public override void ShowMeleeHitFx ()
		{
			// The hit effect is placed randomly: x within ±0.5 and y between 1.5 and 2.5.
			gameplayEffector.ShowMeleeHitFx( transform.position, new Vector2(Random.Range(-0.5f, 0.5f), 2 +  Random.Range(-0.5f, 0.5f)));
		}

		void GetSilent(float duration)
		{
			StartCoroutine(DoGetSilientCoroutine(duration));
		}

		/// <summary>
		/// The skill lock and the controller silence are set together and lifted together once the
		/// duration ends.
		/// </summary>
		IEnumerator DoGetSilientCoroutine(float duration)
		{
			IsSkillLocked = true;
			controller.GetSilent(true);
			yield return CommonStaticFields.WaitForSeconds(duration);
			IsSkillLocked = false;
			controller.GetSilent(false);
		}

		protected void StartRegenHealth() {

			healthRegenCoroutine = DoRegenHealthCoroutine();
			StartCoroutine(healthRegenCoroutine);
		}

		protected void StopHealthRegen() {
			if(healthRegenCoroutine != null){
				StopCoroutine(healthRegenCoroutine);
			}
		}

		IEnumerator DoRegenHealthCoroutine () {
			// The loop ends once health is no longer above zero. Each tick adds HealthRegen as a
			// definition value.
			while(currentStats.Health > 0) {
				yield return CommonStaticFields.WaitForSeconds(1);
				ChangeStatsByAffecter( ECharacterStat.Health, currentStats.HealthRegen, ValueType.Definition);
			}
		}
	}

}
