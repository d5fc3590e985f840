// Stand-in for UnityEngine.Animation (Unity engine, legacy animation): no clip runs; holds whether it was played.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}
