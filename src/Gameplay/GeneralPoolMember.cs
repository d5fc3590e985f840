using UnityEngine;

namespace Gameplay
{
    public class GeneralPoolMember : MonoBehaviour
    {
        private static int lastPrototypeId;

        [SerializeField, HideInInspector] private int prototypeId;

        public GeneralObjectPool Pool { get; set; }

        // A prototype gets its id when first asked; instances cloned from it keep the same id.
        public int PrototypeId
        {
            get
            {
                if (prototypeId == 0) prototypeId = ++lastPrototypeId;
                return prototypeId;
            }
        }
    }
}
