using Common.Utilities;
using Database;
using MapSystem.Model;
using UnityEngine;

namespace MapSystem.UI_Controler
{
    // A map icon of a stage: shows the map's stars and opens the prepare panel on that map when tapped.
    public class MapItemUI : MonoBehaviour
    {
        private MapItem mapItem;

        public int MapId { get; set; }

        public MapItem MapItem
        {
            get { return mapItem; }
            set
            {
                mapItem = value;
                var star = Singleton<DatabaseManager>.Instance.MapDatabaseManager.GetStar(MapId);
                var stars = GetComponentsInChildren<StarOfMapItem>(true);
                for (var i = 0; i < stars.Length; i++) stars[i].RefreshUi(i < star);
            }
        }

        public void OnMapClicked()
        {
            MapSceneUiControler.Instance.OpenPreparePanel(MapId);
        }
    }
}
