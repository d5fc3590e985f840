using System;
using System.Collections.Generic;

namespace MapSystem.DataBase
{
    [Serializable]
    public class MapUserData
    {
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public List<int> EnteredMaps = new List<int>();
    }
}
