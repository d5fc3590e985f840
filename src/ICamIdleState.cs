/*
 * Empty MonoBehaviour: Start and Update do nothing.
 */
using UnityEngine;

public class ICamIdleState : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
