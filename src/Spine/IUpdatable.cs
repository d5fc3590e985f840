/*
 * Anything that updates through a single parameterless Update call.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
