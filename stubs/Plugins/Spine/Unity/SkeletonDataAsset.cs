// Stand-in for spine-unity's SkeletonDataAsset: a placeholder listing animations, JSON {"animations":[{"name":"Attack","duration":1.2,"events":[{"name":"1","time":0.4}]}]}; an unlisted one lasts 1 s with events "1" at 0.3 s and "2" at 0.8 s.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration = 1f;
            public List<EventInfo> events = new List<EventInfo>();
        }

        [Serializable]
        public class EventInfo
        {
            public string name;
            public float time;
        }

        public List<AnimationInfo> animations = new List<AnimationInfo>();

        public static Animation FindAnimation(SkeletonDataAsset asset, string animationName)
        {
            var info = asset?.animations?.Find(a => a.name == animationName);
            var events = new List<Event>();
            if (info == null)
            {
                events.Add(new Event(0.3f, new EventData("1")));
                events.Add(new Event(0.8f, new EventData("2")));
                return new Animation(animationName, 1f, events);
            }
            foreach (var e in info.events ?? new List<EventInfo>()) events.Add(new Event(e.time, new EventData(e.name)));
            return new Animation(animationName, info.duration, events);
        }
    }
}
