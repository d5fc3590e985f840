/*
 * Carries no data; dispatched on creep death and heard by NPPassive.
 */
using GameEvent.Contracts;

namespace Gameplay
{
	public class NPCreepDieEvent : IGameEvent
	{
	}
}
