// Stand-in for UnityEngine.AudioSource (Unity engine): no sound device; holds volume and playing state.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
