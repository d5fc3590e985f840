/*
 * Defines the message types sent through MessageBroker: a floor tap carrying the id and the row's
 * border anchor, a clear result with the floor id and the clear count, and an empty marker
 * published when the background is tapped.
 */
using Tower.Logic;
using UnityEngine;

namespace Tower.UiControlder
{
    public class FloorClickEvent
    {
        public RectTransform FloorBorderHolder;
        public int FloorId;

        public FloorClickEvent(RectTransform floorBorderHolder, int floorId)
        {
            FloorBorderHolder = floorBorderHolder;
            FloorId = floorId;
        }
    }

    public class CleardFloorEvent
    {
        public int FloorId;
        public int NumberClearCount;

        public CleardFloorEvent(int floorId, int numberClearCount)
        {
            FloorId = floorId;
            NumberClearCount = numberClearCount;
        }
    }

    public class CloseBtnClearBtn
    {
        
    }
}
