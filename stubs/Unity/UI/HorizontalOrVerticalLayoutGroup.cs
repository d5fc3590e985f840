// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup (Unity engine): holds its spacing.
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
}
