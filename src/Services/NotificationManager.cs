/*
 * The services' notification component held by GameSingleton.
 */
using UnityEngine;

namespace Services
{
    public class NotificationManager : MonoBehaviour
    {
    }
}
