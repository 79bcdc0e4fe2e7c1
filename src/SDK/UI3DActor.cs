using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Model shown by an interface 3D camera. Like UI2DTankActor it spawns at the origin with the
    /// default scale and is placed through UITransformData.
    /// </summary>
    public class UI3DActor : Actor
    {
        public Camera Camera { get; private set; }

        public TransformHelper.TransformData UITransformData { get; private set; }

        public UI3DActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData)
            : base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), com.bribevex.Common.Global.s_DefaultScale)
        {
            Camera = camera;
            UITransformData = uiTransformData;
        }

        public UI3DActor(string prefabResourcePath, Camera camera, TransformHelper.TransformData uiTransformData)
            : base(prefabResourcePath, Vector3.zero, Quaternion.Euler(Vector3.zero), com.bribevex.Common.Global.s_DefaultScale)
        {
            Camera = camera;
            UITransformData = uiTransformData;
        }
    }

    /// <summary>
    /// Tank shown by an interface 3D camera.
    /// </summary>
    public class UI3DTankActor : TankActor
    {
        public Camera Camera { get; private set; }

        public TransformHelper.TransformData UITransformData { get; private set; }

        public UI3DTankActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData, TankActorQuataTiaData quataTiaData = null, bool isShowFlowLight = false)
            : base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), com.bribevex.Common.Global.s_DefaultScale, quataTiaData, isShowFlowLight)
        {
            Camera = camera;
            UITransformData = uiTransformData;
        }
    }
}
