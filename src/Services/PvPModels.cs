/*
 * Plain data types: a boss fight score stamped with the time it was created, and a serializable
 * user profile built from a name.
 */
using System;
using BestHTTP.Extensions;
using UnityEngine;

namespace Services
{
    public class BossFightScrore
    {
        public long score;
        public long time;

        public BossFightScrore(long score)
        {
            this.score = score;
            // Whole seconds since the Unix epoch in UTC; the long cast truncates, so 90.9 seconds
            // stores 90.
            var span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            time = (long) span.TotalSeconds;
        }
    }

    [Serializable]
    public class UserProfile
    {
        public string name;
        public string tier;
        public int avatarId;
        public bool isBanned;
        public long update;

        public UserProfile(string name)
        {
            this.name = name;
        }
    }
}
