/*
 * One shop slot's labels: its IAP pack name, the value shown and the fallback cost text.
 */
using System;

namespace GameSetting
{
    [Serializable]
    public class ShopItemVisual
    {
        public string packName;
        public string value;
        public string cost;
    }
}
