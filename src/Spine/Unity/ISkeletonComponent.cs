/*
 * Exposes a component's skeleton data asset and its live Skeleton.
 */
namespace Spine.Unity {
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
