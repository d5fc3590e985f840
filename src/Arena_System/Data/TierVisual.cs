using System;
using UnityEngine;

namespace Arena_System.Data
{
    [Serializable]
    public class TierVisual
    {
        public string TierId;
        public Sprite Icon;
    }
}
