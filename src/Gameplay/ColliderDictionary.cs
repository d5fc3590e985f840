using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public static class ColliderDictionary
    {
        public static Dictionary<Collider2D, ISkillAffectReceiver> skillAffectReceiver = new Dictionary<Collider2D, ISkillAffectReceiver>();

        public static void AddAffectReceiver(Collider2D collider, ISkillAffectReceiver receiver)
        {
            skillAffectReceiver[collider] = receiver;
        }

        public static ISkillAffectReceiver GetReceiver(Collider2D collider)
        {
            skillAffectReceiver.TryGetValue(collider, out var receiver);
            return receiver;
        }
    }
}
