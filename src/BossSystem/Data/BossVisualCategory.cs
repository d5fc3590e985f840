/*
 * Holds each boss's look and scene settings as a Unity asset. Every BossVisual entry pairs a
 * BossId with its sprites, scale, background and texts, and names its prefabs by string.
 * VisualPath and GameplayPath sit beside the list, and all fields are plain public values filled
 * in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BossSystem.Data
{
    [Serializable]
    public class BossVisual
    {
        public BossId BossId;
        public Sprite Icon;
        public Sprite Cover;   
        public Vector3 Scale;
        public string prefabVisualName;
        public string prefapGameplayName;
        public GameplayBackground gameplayBackground;
        public string BossDescription;
        public string BossNickName;
    }
    
    [CreateAssetMenu(fileName = "Boss Visual Data", menuName = "Boss/Boss Visual Data")]
    public class BossVisualCategory : ScriptableObject
    {
        public string VisualPath;
        public string GameplayPath;
        [SerializeField]
        public List<BossVisual>  VisualList = new List<BossVisual>();
    }
}
