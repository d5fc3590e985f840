/*
 * Marks whether an animation is mixing in or mixing out.
 */
namespace Spine {
	public enum MixDirection {
		In, Out
	};
}
