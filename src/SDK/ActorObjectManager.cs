/*
 * Owns the actor root node under a given scene transform and creates UI 3D actors. Each actor gets
 * a fresh Actor guid and is registered through the inherited Add before being returned.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Keeps the live actor controllers by guid; spawned actors hang under RootTransform.
    /// </summary>
    public class ActorObjectManager : ObjectManager<IActorController>
    {
        private const string RootName = "ActorRoot";

        public Transform RootTransform { get; private set; }

        public ActorObjectManager(Transform rootTransform)
        {
            // An existing "ActorRoot" child is reused, so building the manager again over the same
            // transform adds no second root.
            RootTransform = rootTransform.Find(RootName);
            if (null == RootTransform)
            {
                RootTransform = new GameObject(RootName).transform;
                RootTransform.parent = rootTransform;
            }
        }

        public IActorController CreateUI3DActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData)
        {
            // The two overloads differ only in how UI3DActor finds its model: here by numeric
            // model id, in the other by prefab resource path.
            var actorController = new UI3DActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor),
                new UI3DActor(modelId, camera, uiTransformData));
            Add(actorController);
            return actorController;
        }

        public IActorController CreateUI3DActor(string prefabResourcePath, Camera camera, TransformHelper.TransformData uiTransformData)
        {
            var actorController = new UI3DActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor),
                new UI3DActor(prefabResourcePath, camera, uiTransformData));
            Add(actorController);
            return actorController;
        }
    }
}
