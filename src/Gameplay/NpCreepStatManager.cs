/*
 * Broadcasts an NPCreepDieEvent through the global dispatcher when the CreepController on the same
 * object reports death; NPPassive listens for it.
 */
using GameEvent;
using GameEvent.Contracts;
using Gameplay;

namespace Gameplay
{
	public class NpCreepStatManager : CreepStatsManager
	{
		#region Init
		protected override void Start()
		{
			base.Start();
			CreepController creepController = GetComponent<CreepController>();
			creepController.OnDieAction += OnDieAction;
		}
		#endregion
		private void OnDieAction()
		{
			Common.Utilities.Singleton<EventDispatcher>.Instance.Dispatch<NPCreepDieEvent>(new NPCreepDieEvent());
		}
	}
}
