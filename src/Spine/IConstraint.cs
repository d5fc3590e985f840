/*
 * A constraint is an updatable whose Order sets its place in the update sequence.
 */
namespace Spine {
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}
}
