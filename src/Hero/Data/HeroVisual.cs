using System;
using Spine.Unity;
using UnityEngine;

namespace Hero.Data
{
    [Serializable]
    public class HeroVisual
    {
        public HeroId HeroId;
        public Sprite HeroIcon;
        public string heroPrefabPath;
        [HideInInspector] public string heroPrefabGameplayPath;
        public SkeletonDataAsset heroDataAsset;
        public string initSkinName;
        public string startAnimationName;
        public Vector3 Scale = Vector3.one;
    }
}
