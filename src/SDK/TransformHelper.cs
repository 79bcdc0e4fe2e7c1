using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class TransformHelper
    {
        /// <summary>
        /// Local position, euler rotation and scale of a transform. Load puts back the position
        /// and rotation only; the scale goes to spawning.
        /// </summary>
        [Serializable]
        public struct TransformData
        {
            public Vector3 Position;
            public Vector3 Rotation;
            public Vector3 Scale;

            public TransformData(Transform transform)
            {
                Position = transform.localPosition;
                Rotation = transform.localEulerAngles;
                Scale = transform.localScale;
            }

            public TransformData Save(Transform transform)
            {
                Position = transform.localPosition;
                Rotation = transform.localEulerAngles;
                Scale = transform.localScale;
                return this;
            }

            public Transform Load(Transform transform)
            {
                transform.localPosition = Position;
                transform.localEulerAngles = Rotation;
                return transform;
            }
        }

        /// <summary>
        /// Reparents keeping the local scale; nothing happens when the parent is already this one.
        /// </summary>
        public static void SetParentSilent(this Transform transform, Transform parent, bool worldPositionStays = false)
        {
            if (null == transform || transform.parent == parent)
            {
                return;
            }
            var localScale = transform.localScale;
            transform.SetParent(parent, worldPositionStays);
            transform.localScale = localScale;
        }

        public static void Reset(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// The first object named name among root and all its descendants, active or not; null
        /// when there is none or it lacks a T.
        /// </summary>
        public static T GetComponentByName<T>(this Transform root, string name) where T : Component
        {
            foreach (var child in root.GetComponentsInChildren<Transform>(true))
            {
                if (child.name == name)
                {
                    return child.GetComponent<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// Every T among root and its descendants whose object name equals one of names, or, when
        /// isFullMatch is false, starts with one of them.
        /// </summary>
        public static List<T> GetComponentsByNames<T>(Transform root, string[] names, bool isFullMatch) where T : Component
        {
            var components = new List<T>();
            foreach (var child in root.GetComponentsInChildren<Transform>(true))
            {
                foreach (var name in names)
                {
                    if (isFullMatch ? child.name == name : child.name.StartsWith(name, StringComparison.Ordinal))
                    {
                        var component = child.GetComponent<T>();
                        if (null != component)
                        {
                            components.Add(component);
                        }
                        break;
                    }
                }
            }
            return components;
        }

        /// <summary>
        /// The nearest T on the transform or its ancestors; isExcludeSelf starts at the parent.
        /// </summary>
        public static T GetComponentInParent<T>(Transform transform, bool isExcludeSelf) where T : Component
        {
            for (var current = isExcludeSelf ? transform.parent : transform; null != current; current = current.parent)
            {
                var component = current.GetComponent<T>();
                if (null != component)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows a path of child indexes such as "0/2/1"; an empty path is the root itself.
        /// </summary>
        public static Transform FindByInternalChildIndexPath(Transform root, string internalPath)
        {
            var current = root;
            if (string.IsNullOrEmpty(internalPath))
            {
                return current;
            }
            foreach (var indexString in internalPath.Split('/'))
            {
                int index;
                if (!int.TryParse(indexString, out index) || index < 0 || index >= current.childCount)
                {
                    return null;
                }
                current = current.GetChild(index);
            }
            return current;
        }

        public static Transform GetBodyPointTransform(Transform root, BodyPoint bodyPoint)
        {
            return GetComponentByName<Transform>(root, bodyPoint.ToString());
        }

        /// <summary>
        /// Moves and turns child's parent so that child ends up exactly at target's world pose.
        /// </summary>
        public static void AlignChildByMoveParent(Transform child, Transform target)
        {
            var parent = child.parent;
            if (null == parent)
            {
                child.position = target.position;
                child.rotation = target.rotation;
                return;
            }
            parent.rotation = target.rotation * Quaternion.Inverse(child.localRotation);
            parent.position += target.position - child.position;
        }

        public static Vector3 GetLookAtEuler(Transform transform, Vector3 lookAtPoint)
        {
            return Quaternion.LookRotation(lookAtPoint - transform.position).eulerAngles;
        }

        /// <summary>
        /// Shifts each angle of toEulerAngles by whole turns so that it is at most 180 degrees
        /// from fromEulerAngles.
        /// </summary>
        public static Vector3 LimitToSmallRotation(Vector3 fromEulerAngles, Vector3 toEulerAngles)
        {
            return new Vector3(
                fromEulerAngles.x + Mathf.DeltaAngle(fromEulerAngles.x, toEulerAngles.x),
                fromEulerAngles.y + Mathf.DeltaAngle(fromEulerAngles.y, toEulerAngles.y),
                fromEulerAngles.z + Mathf.DeltaAngle(fromEulerAngles.z, toEulerAngles.z));
        }

        /// <summary>
        /// Loads the prefab and hands its T to the callback, without making an instance.
        /// </summary>
        public static RInstancePrefabLoader LoadComponentFromPrefab<T>(string resourcePath, Action<T> callback) where T : Component
        {
            return RInstancePrefabLoader.Preload(resourcePath, (isOk, obj) =>
            {
                var prefab = obj as GameObject;
                var component = null != prefab ? prefab.GetComponent<T>() : null;
                if (!isOk || null == component)
                {
                    LogManager.LogError("Can't load component ", typeof(T).Name, " from ", resourcePath);
                    return;
                }
                if (null != callback)
                {
                    callback(component);
                }
            });
        }
    }
}
