/*
 * Applies the inspector's sorting layer name and order to a TrailRenderer once in Start, so the
 * trail draws in the chosen layer. Later edits to the fields are not picked up.
 */
using UnityEngine;

/// <summary>
/// Sets sorting layer and order of a Trail Renderer
/// </summary>

namespace Gameplay
{
    public class TrailRendererLayerSetter : MonoBehaviour
    {
        [SerializeField]
        private TrailRenderer trailRenderer;
        [SerializeField]
        private string layerName;
        [SerializeField]
        private int orderInLayer = 0;

        private void Start()
        {
            trailRenderer.sortingLayerName = layerName;
            trailRenderer.sortingOrder = orderInLayer;
        }
    }
}
