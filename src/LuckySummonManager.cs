using UnityEngine;

public class LuckySummonManager : MonoBehaviour
{
    private void Init()
    {
    }
}
