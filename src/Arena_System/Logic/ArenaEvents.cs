/*
 * Wraps one ArenaEvent id for publishing through MessageBroker.
 */
using UnityEngine;

namespace Arena_System.Logic
{
	public class ArenaEvents
	{
		public ArenaEvent eventId;

		public ArenaEvents(ArenaEvent eventId)
		{
			this.eventId = eventId;
		}
	}
}
