/*
 * Holds one ranked player's entry: a name, a long score and rank, and an avatar id.
 */
using System;

namespace Services
{
    [Serializable]
    public struct PlayerInfo
    {
        public string playerName;
        public long score;
        public long rank;
        public int avatarId;
    }
}
