/*
 * Lists the poses timelines can mix from: setup, current, or current layered.
 */
namespace Spine {
	public enum MixPose {
		Setup, Current, CurrentLayered
	};
}
