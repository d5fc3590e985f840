// Stand-in for UnityEngine.Renderer (Unity engine): nothing is drawn; holds sorting, material and enabled.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get => mat ??= new Material(); set => mat = value; }
        public Material[] materials => new[] { material };
    }
}
