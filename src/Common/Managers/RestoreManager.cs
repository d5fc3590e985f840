using UnityEngine;

// A manager held by GameSingleton; nothing calls it.
public class RestoreManager : MonoBehaviour
{
}
