/*
 * Declares empty Start and Update hooks, so attaching this component adds no behavior.
 */
using UnityEngine;

public class SpriteRendererVisualProjectile : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
