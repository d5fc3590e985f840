/*
 * MonoBehaviour that Awake marks DontDestroyOnLoad, so it survives scene changes.
 */
using UnityEngine;

namespace CreepSystem.Manager
{
    public class CreepManager : MonoBehaviour
    {
        public void WarmUp()
        {
            
        }
        
        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        void Start()
        {
            
        }
    }
}
