// Stand-in for UnityEngine.Canvas (Unity engine): the UI root; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
