// Stand-in for UnityEngine.MeshRenderer (Unity engine).
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}
