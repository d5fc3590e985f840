// Stand-in for UnityEngine.Animator (Unity engine): no animation runs; holds the triggers set and the state asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly HashSet<int> triggers = new HashSet<int>();
        internal int playing;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetTrigger(int id) => triggers.Add(id);
        public void Play(int stateNameHash) => playing = stateNameHash;
    }
}
