/*
 * Editor-created asset holding three LuckySummonBoxData entries that LuckySummonSceneManager
 * assigns to the free, silver and gold chests.
 */
using UnityEngine;

namespace LuckySummon.Data
{
    [CreateAssetMenu (fileName = "SumonBoxData" ,menuName = "Lucky Box DataBase")]
    public class BoxDataBase : ScriptableObject
    {
        [SerializeField] public LuckySummonBoxData boxFree;
        [SerializeField] public LuckySummonBoxData box20Gem;
        [SerializeField] public LuckySummonBoxData box200Gem;
    }
}
