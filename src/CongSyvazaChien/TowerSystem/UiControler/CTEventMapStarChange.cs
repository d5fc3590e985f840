namespace CongSyvazaChien.TowerSystem.UiControler
{
    public class CTEventMapStarChange
    {
        public int MapId;
        public int Star;

        public CTEventMapStarChange(int mapId, int star)
        {
            MapId = mapId;
            Star = star;
        }
    }
}
