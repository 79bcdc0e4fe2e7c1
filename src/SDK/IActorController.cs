/*
 * Declares what an actor controller offers on top of its IActor data: instantiating the model in a
 * coroutine through a prefab pool manager, gravity, adding and removing effects, model point
 * lookup and layer setting. IUI3DActorController adds the camera, render texture, transform data
 * and floor used to show the actor in the interface.
 */
using System.Collections;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public interface IActorController : IObject
    {
        IActor IActor { get; }

        IEnumerator InstantiateAsync(bool isShow, PrefabPoolManager prefabPoolManager, PrefabPoolManager.PrefabPriority priority = PrefabPoolManager.PrefabPriority.Medium);

        void EnableGravity(bool enable);

        void AddEffect(GameObject effect);

        void RemoveEffect(GameObject effect, bool isFadeOut = true);

        Transform GetModelPointTransform(object modelPointEnumName);

        void SetLayer(int layer);
    }

    /// <summary>
    /// An actor drawn by its own interface 3D camera into a render texture.
    /// </summary>
    public interface IUI3DActorController : IActorController
    {
        Camera Camera { get; }

        Transform Transform { get; }

        RenderTexture RenderTexture { get; }

        TransformHelper.TransformData TransformData { get; }

        Transform UIFloor { get; set; }
    }
}
