// Stand-in for spine-unity's MeshGenerator, named by the vendored fragment MeshGeneratorDelegate (nothing uses it).
namespace Spine.Unity
{
    public class MeshGenerator { }
}
