/*
 * Empty MonoBehaviour component that declares no fields or methods of its own.
 */
using UnityEngine;

namespace LuckySummon
{
    public class LuckyBox : MonoBehaviour
    {
    }
}
