// Stand-in for UnityEngine.CanvasGroup (Unity engine): holds alpha and blocksRaycasts.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }
}
