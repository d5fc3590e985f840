/*
 * Declares the callback type for ISkeletonAnimation's bone-update events, a mesh-generation
 * callback, and the buffer struct that callback receives, which also carries the MeshGenerator.
 */
using UnityEngine;

namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	/// <summary>
	/// Delegate for SkeletonRenderer and SkeletonGraphic PostProcess callback and
	/// SkeletonRenderer.GenerateMeshOverride event callback.
	/// </summary>
	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);

	/// <summary> Struct containing buffers provided by the MeshGeneratorDelegate. </summary>
	/// <remarks> This data can also be obtained manually with SkeletonRenderer.GetMeshBuffers(). </remarks>
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		/// <summary>
		/// vertexBuffer, uvBuffer and colorBuffer run parallel, with one entry per vertex.
		/// </summary>
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;
		public MeshGenerator meshGenerator;
	}
}
