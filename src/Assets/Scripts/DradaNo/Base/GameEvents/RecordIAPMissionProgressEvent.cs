/*
 * Plain message object pairing an IAPMissionType with an integer value, both filled in by its
 * constructor.
 */
using DradaNo.Base;

namespace Assets.Scripts.DradaNo.Base.GameEvents
{
    public class RecordIAPMissionProgressEvent
    {
        public IAPMissionType Type;
        public int value;
        public RecordIAPMissionProgressEvent(IAPMissionType type, int value)
        {
            Type = type;
            this.value = value;
        }
    }

}
