// Stand-in for UnityEngine.TrailRenderer (Unity engine).
namespace UnityEngine
{
    public sealed class TrailRenderer : Renderer
    {
    }
}
