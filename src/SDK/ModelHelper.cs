/*
 * Indexes a model's hierarchy once, on Awake, so that other code reads model points, vents,
 * renderers and colliders from these fields instead of searching the children again. One pass over
 * every transform, inactive ones included, fills the name-based entries, and the renderer,
 * collider and animation lookups follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Added to a spawned model; on Awake it collects the model points (children named after a
    /// BodyPoint), the gas vents, the base renderers, the colliders, the track renderer and the
    /// animation component.
    /// </summary>
    [DisallowMultipleComponent]
    public class ModelHelper : MonoBehaviour
    {
        private const string GasVentPrefix = "FX_GasVent";
        private const string TrackName = "Track";

        public int ModelId;

        public Dictionary<string, Transform> ModelPointDict = new Dictionary<string, Transform>();

        public List<Transform> GasVentModelPoints = new List<Transform>();

        public List<SkinnedMeshRenderer> BaseRenderers = new List<SkinnedMeshRenderer>();

        public List<Collider> Colliders = new List<Collider>();

        public List<Rigidbody> Rigidbodys;

        public Renderer TrackRenderer;

        public UDFAnimation UdfAnimation;

        private void Awake()
        {
            foreach (var child in GetComponentsInChildren<Transform>(true))
            {
                // Only the first child with a given BodyPoint name is kept; later children with
                // the same name are skipped, so Add never meets a duplicate key.
                if (Enum.IsDefined(typeof(BodyPoint), child.name) && !ModelPointDict.ContainsKey(child.name))
                {
                    ModelPointDict.Add(child.name, child);
                }
                // An ordinal prefix match, so children named FX_GasVent_1 and FX_GasVent_2 are
                // both collected, in hierarchy order.
                if (child.name.StartsWith(GasVentPrefix, StringComparison.Ordinal))
                {
                    GasVentModelPoints.Add(child);
                }
                // The first matching child that has a Renderer wins; if GetComponent returns null,
                // the field stays null and later matching children are still tried.
                if (null == TrackRenderer && child.name.Contains(TrackName))
                {
                    TrackRenderer = child.GetComponent<Renderer>();
                }
            }

            Transform baseTransform;
            // Base renderers are searched under the Part_Base point when the model has one;
            // otherwise the whole model is searched.
            BaseRenderers.AddRange((ModelPointDict.TryGetValue(BodyPoint.Part_Base.ToString(), out baseTransform) ? baseTransform : transform)
                .GetComponentsInChildren<SkinnedMeshRenderer>(true));
            Colliders.AddRange(GetComponentsInChildren<Collider>(true));
            UdfAnimation = GetComponentInChildren<UDFAnimation>(true);
        }
    }
}
