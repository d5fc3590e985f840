// Stand-in for UnityEngine.UI.Text (Unity engine): holds its text, colour and font size; preferredHeight counts lines.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public float preferredHeight => (string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length) * fontSize * 1.15f;
    }
}
