// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds its sprite and colour.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
