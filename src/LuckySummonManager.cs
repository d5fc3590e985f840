/*
 * MonoBehaviour that declares only a private, parameterless Init method.
 */
using Common.Utilities;
using LuckySummon;
using UnityEngine;
using LuckySummon.Data;

public class LuckySummonManager : MonoBehaviour
{
    private void Init()
    {
    }
}
