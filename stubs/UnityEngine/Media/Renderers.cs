// Stands in for Unity's renderers and particle systems, holding settings and drawing nothing: Renderer
// (enabled, material/sharedMaterial, sorting, lightmap index and offset), MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer with its sprite, TrailRenderer, and ParticleSystem with its main module (loop, duration),
// Play/Stop and a particle count that stays 0 because nothing is simulated.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private int m_LightmapIndex = -1;
        [SerializeField] private Vector4 m_LightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        [System.NonSerialized] private Material m_Instance;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_Instance = null;
            }
        }

        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = m_SharedMaterial != null ? new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" } : new Material((Shader)null);
                }
                return m_Instance;
            }
            set
            {
                m_SharedMaterial = value;
                m_Instance = value;
            }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int lightmapIndex
        {
            get { return m_LightmapIndex; }
            set { m_LightmapIndex = value; }
        }

        public Vector4 lightmapScaleOffset
        {
            get { return m_LightmapScaleOffset; }
            set { m_LightmapScaleOffset = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty, since no trail points are kept; Unity's Clear removes every point the trail has
        /// laid down so far.
        /// </summary>
        public void Clear()
        {
        }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private bool m_UseWorldSpace = true;
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];

        public bool useWorldSpace
        {
            get { return m_UseWorldSpace; }
            set { m_UseWorldSpace = value; }
        }

        public void SetPosition(int index, Vector3 position)
        {
            // An index at or past the end grows the array to index + 1, unlike Unity, which logs
            // an error for an index outside positionCount and adds no point.
            if (index >= m_Positions.Length)
            {
                System.Array.Resize(ref m_Positions, index + 1);
            }
            m_Positions[index] = position;
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private float m_Duration = 5f;
        [System.NonSerialized] private bool m_Playing;

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public float duration
            {
                get { return m_System.m_Duration; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public int particleCount
        {
            get { return 0; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
