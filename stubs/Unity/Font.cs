// Stand-in for UnityEngine.Font (Unity engine): art, a blank placeholder.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
