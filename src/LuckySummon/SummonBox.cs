using UnityEngine;

namespace LuckySummon
{
    // Which chest a lucky box is and what it can give.
    public class SummonBox : MonoBehaviour
    {
        public LuckyBoxType BoxType { get; set; }

        public LuckySummonBoxData SummonBoxData { get; set; }
    }
}
