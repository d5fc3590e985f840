using UnityEngine;
using UnityEngine.UI;

namespace LuckySummon
{
    // The view of one lucky box; its SummonBox (same object) holds the box's data.
    public class LuckyBoxUi : MonoBehaviour
    {
        [SerializeField] private Text textPrice;

        private void OnEnable()
        {
            var box = GetComponent<SummonBox>();
            if (textPrice != null && box.SummonBoxData != null) textPrice.text = box.SummonBoxData.GemOpenBox.ToString();
        }
    }
}
