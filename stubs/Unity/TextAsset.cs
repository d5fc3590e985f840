// Stand-in for UnityEngine.TextAsset (Unity engine): a text or binary file loaded from Resources.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes) => data = bytes;

        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }
}
