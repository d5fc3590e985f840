// Stand-in for UnityEngine.Material (Unity engine): art, a blank placeholder holding its texture offset and scale.
namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }
}
