// Stand-in for UnityEngine.KeyCode (Unity engine): the keys the game reads.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, A = 97, D = 100 }
}
