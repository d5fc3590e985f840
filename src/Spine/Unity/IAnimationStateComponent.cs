/*
 * Exposes the Spine AnimationState of a Unity component.
 */
namespace Spine.Unity {
	///<summary>Represents a component in Unity that has a Spine.AnimationState.</summary>
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
