// Stand-in for UnityEngine.Sprite (Unity engine): art, a blank placeholder named after its path.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
