/*
 * Idle state component whose Start and Update hooks are empty, adding no behavior.
 */
using UnityEngine;

public class CharacterIdleState : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
