using System;
using DradaNo.Base;

namespace DradaNo.IAPEvent.Models
{
    // A mission of the IAP event: reach Target purchases of kind Type.
    [Serializable]
    public class IAPMission
    {
        public IAPMissonId Id;
        public IAPMissionType Type;
        public int Target = 1;
    }
}
