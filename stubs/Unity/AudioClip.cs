// Stand-in for UnityEngine.AudioClip (Unity engine): art, a blank placeholder of no length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length => 0f;
    }
}
