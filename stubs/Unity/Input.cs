// Stand-in for UnityEngine.Input (Unity engine): no keyboard or touch device; nothing is ever pressed.
namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
    }
}
