/*
 * Wraps one ArenaEvent id for publishing through MessageBroker.
 */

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
