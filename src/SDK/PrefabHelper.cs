using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Marks an instance with the resource path it was made from and, for actors, the guid of
    /// the controller that owns it.
    /// </summary>
    [DisallowMultipleComponent]
    public class PrefabHelper : MonoBehaviour
    {
        public string ResourcePath;

        /// <summary>
        /// ulong.MaxValue while no actor owns the instance.
        /// </summary>
        public ulong Guid = ulong.MaxValue;
    }
}
