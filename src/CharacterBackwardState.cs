/*
 * Backward state component whose Start and Update hooks are empty, adding no behavior.
 */
using UnityEngine;

public class CharacterBackwardState : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
