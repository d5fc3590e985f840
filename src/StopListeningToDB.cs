/*
 * A Unity component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class StopListeningToDB : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
