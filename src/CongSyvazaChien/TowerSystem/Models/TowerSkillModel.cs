using System;
using UnityEngine;

namespace CongSyvazaChien.TowerSystem.Models
{
    [Serializable]
    public class TowerSkillModel
    {
        public TowerSkillId SkillId;
        public Sprite Icon;
    }
}
