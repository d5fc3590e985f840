/*
 * Blocks the back action through ApplicationHandler.IsAllowBack while this object is active, and
 * restores it when the object is disabled.
 */
using UnityEngine;

namespace Arena_System.Ui
{
    public class ArenaControlBackEvent : MonoBehaviour
    {
        private void OnEnable()
        {
            ApplicationHandler.IsAllowBack = false;
        }

        private void OnDisable()
        {
            ApplicationHandler.IsAllowBack = true;
        }
    }
}
