/*
 * Pairs a skill receiver with a count of bleed ticks. The count is a float raised by whole steps
 * from zero, so the exact comparison with an int holds.
 */
using UnityEngine;

namespace Gameplay
{
    [System.Serializable]
    public struct SBleedReceiver  {

        public ISkillAffectReceiver receiver;
        public float bleededTime;
        public void ResetBleedTime()
        {
            bleededTime = 0;
        }

        public void RaiseBleedTime()
        {
            bleededTime++;
        }

        public bool IsBleededTimeEqual(int time)
        {
            return bleededTime == time;
        }

        /// <summary>
        /// Compares references, so only the same receiver object matches.
        /// </summary>
        public bool IsThisReceiver(ISkillAffectReceiver receiver)
        {
            return this.receiver == receiver;
        }
    }
}
