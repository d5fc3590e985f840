/*
 * Sets how spacing along a path is measured: length, fixed or percent.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
