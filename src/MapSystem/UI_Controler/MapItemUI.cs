using MapSystem.Model;
using UnityEngine;

namespace MapSystem.UI_Controler
{
    public class MapItemUI : MonoBehaviour
    {
        public int MapId { get; set; }

        public MapItem MapItem { get; set; }
    }
}
