using UnityEngine;

public class GameMainCanvas : MonoBehaviour
{
    public static Transform Instance { get; private set; }

    private void Awake()
    {
        Instance = transform;
    }
}
