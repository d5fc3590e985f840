/*
 * Heals the hero by healingEffect whenever an NPCreepDieEvent goes through the global
 * EventDispatcher. The event carries no data, so every such death triggers it, whoever summoned
 * the creep. The listener is added at Start and removed in OnDestroy.
 */
using GameEvent;
using Gameplay;

namespace Gameplay
{
	public class NPPassive : HeroSkill
	{
		[UnityEngine.SerializeField]
		private SingleValueConfig healingData;

		[UnityEngine.SerializeField]
		private SStatEffect healingEffect = default(SStatEffect);

		#region Init

		protected override void Start()
		{
			base.Start();
			Common.Utilities.Singleton<EventDispatcher>.Instance.AddListener<NPCreepDieEvent>(Handler);
		}

		protected void OnDestroy()
		{
			Common.Utilities.Singleton<EventDispatcher>.Instance.RemoveListener<NPCreepDieEvent>(Handler);
		}

		private void Handler(NPCreepDieEvent @event)
		{
			statManager.GetBuffs(healingEffect);
		}
		#endregion
		#region Set Value
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// The heal amount comes from the level config.
			healingEffect.value = healingData.GetIndexValue(level);
		}
		#endregion
	}
}
