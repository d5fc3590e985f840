/*
 * Gives a path position either as a fixed length or as a percent.
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
