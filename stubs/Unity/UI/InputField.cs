// Stand-in for UnityEngine.UI.InputField (Unity engine): holds its text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
