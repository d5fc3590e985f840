namespace CommonComponents.Managers
{
    // The stage and map the "Main Menu" map screen reopens (MapId -1: no map selected).
    public struct MapScreenInfoStruct
    {
        public int StageId;
        public int MapId;

        public MapScreenInfoStruct(int stageId, int mapId)
        {
            StageId = stageId;
            MapId = mapId;
        }
    }
}
