using System;
using UnityEngine;

namespace Common.Pooling
{
    [Serializable]
    public class ObjectPoolItem
    {
        public GameObject objectToPool;
    }
}
