// Stand-in for UnityEngine.Renderer (Unity engine): nothing is drawn; holds sorting and material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get => mat ??= new Material(); set => mat = value; }
        public Material[] materials => new[] { material };
    }
}
