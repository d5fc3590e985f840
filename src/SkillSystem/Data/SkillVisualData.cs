/*
 * Serializable pairing of a skill Id with its icon sprite, editable in the Unity inspector.
 */
using System;
using UnityEngine;

namespace SkillSystem.Data
{
    [Serializable]
    public class SkillVisualData
    {
        [SerializeField] public int Id;
        [SerializeField] public Sprite SkillIcon;
    }
}
