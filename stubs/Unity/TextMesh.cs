// Stand-in for UnityEngine.TextMesh (Unity engine): 3D text; holds text, font and character size.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public float characterSize { get; set; } = 1f;
    }
}
