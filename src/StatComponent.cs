/*
 * MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;

public class StatComponent : MonoBehaviour
{
    void Start()
    {
    
    }

    void Update()
    {
    
    }
}
