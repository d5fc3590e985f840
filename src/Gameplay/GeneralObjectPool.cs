using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class GeneralObjectPool : MonoBehaviour
    {
        private readonly Dictionary<int, GeneralPoolMember> prototypes = new Dictionary<int, GeneralPoolMember>();
        private readonly Dictionary<int, Stack<GeneralPoolMember>> freeInstances = new Dictionary<int, Stack<GeneralPoolMember>>();

        public static GeneralObjectPool Current { get; private set; }

        private void Awake()
        {
            Current = this;
        }

        public void PushPrototype<T>(T prototype) where T : GeneralPoolMember
        {
            int id = prototype.PrototypeId;
            if (prototypes.ContainsKey(id)) return;
            prototypes[id] = prototype;
            freeInstances[id] = new Stack<GeneralPoolMember>();
        }

        public GeneralPoolMember TakeInstance(int prototypeId, bool activate)
        {
            var free = freeInstances[prototypeId];
            GeneralPoolMember instance = null;
            while (free.Count > 0 && instance == null) instance = free.Pop();
            if (instance == null)
            {
                instance = Instantiate(prototypes[prototypeId]);
                instance.Pool = this;
            }
            instance.gameObject.SetActive(activate);
            return instance;
        }

        public void PushInstance(GeneralPoolMember instance)
        {
            var free = freeInstances[instance.PrototypeId];
            if (!free.Contains(instance)) free.Push(instance);
        }
    }
}
