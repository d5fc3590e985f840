// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity engine): waits unscaled seconds of the stepped clock.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float until = -1f;
        public WaitForSecondsRealtime(float time) => seconds = time;

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + seconds;
                return Time.realtimeSinceStartup < until - 1e-5f;
            }
        }
    }
}
