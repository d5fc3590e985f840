// Stand-in for UnityEngine.WWW (Unity engine): requests to the game's cloud functions (*.example) go to the game-server stand-in; any other address fails as with no network.
using ServiceStandIns;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url)
        {
            (text, error) = GameServer.Request(url);
            text = text ?? "";
        }

        public string text { get; }
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => !isDone;
        public void Dispose() { }
    }
}
