using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// Image that doesn't paint any pixels, but still allows raycasts to hit the component's rect.
    /// </summary>
    public class Empty4Raycast : MaskableGraphic
    {
        /// <summary>
        /// Uses the current mesh generation so that OnPopulateMesh(VertexHelper) below is the
        /// override that gets called.
        /// </summary>
        protected Empty4Raycast()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Emits no vertices, so nothing is drawn, but the RectTransform can still be hit by
            // raycasts.
            toFill.Clear();
        }
    }
}
