/*
 * Lists the ways a slot blends with what lies beneath: normal, additive, multiply and screen.
 */
namespace Spine {
	public enum BlendMode {
		Normal, Additive, Multiply, Screen
	}
}
