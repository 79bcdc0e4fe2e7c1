using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// What is shown of one scene config type: the spawned instances by prefab instance id, and
    /// the points copied from the scene config.
    /// </summary>
    public class DynamicSceneConfig
    {
        public readonly Dictionary<int, GameObject> Instances = new Dictionary<int, GameObject>();

        public PointDataSerializable2DArray Points = new PointDataSerializable2DArray();
    }
}
