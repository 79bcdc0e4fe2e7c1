/*
 * Extension and static helpers for GameObjects. They check and reset local transforms, get-or-add
 * and remove components, assign layers recursively and do layer bitmask arithmetic. They also
 * build object chains from hierarchy paths, instantiate prefabs while carrying a PrefabHelper
 * resource path onto the copy, and destroy objects after releasing their UI resources. Most
 * methods return early, null or a default on a null GameObject, and some log an error through
 * LogManager first. TouchComponent is the building block that the other SDK components use to make
 * sure a component exists before configuring it.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    public static class GameObjectHelper
    {
        /// <summary>
        /// Reports whether the local transform is identity: zero position, zero Euler angles and
        /// unit scale. Unity's Vector3 equality is approximate, so tiny float drift still counts as
        /// normalized. A null object counts as normalized, so CheckNormalize logs nothing for it.
        /// </summary>
        public static bool IsNormalized(this GameObject go)
        {
            if (null == go)
            {
                return true;
            }
            return Vector3.zero == go.transform.localPosition &&
                    Vector3.zero == go.transform.localEulerAngles &&
                    Vector3.one == go.transform.localScale;
        }

        public static void Normalize(this GameObject go)
        {
            if (null == go)
            {
                return;
            }
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }

        public static string ToString(this GameObject go)
        {
            // Joins the name and instance ID through StringUtils.LinkText, or returns an empty
            // string for null.
            return null != go ? StringUtils.LinkText(go.name, go.GetInstanceID()) : string.Empty;
        }

        /// <summary>
        /// Get-or-add: returns the existing component of type T, otherwise adds one, so repeated
        /// calls never add a second T while one is present.
        /// </summary>
        public static T TouchComponent<T>(this GameObject go) where T : Component
        {
            if (null == go)
            {
                LogManager.LogError("Can't touch component of a null game object!!!");
                return null;
            }
            T component = go.GetComponent<T>();
            return null == component ? go.AddComponent<T>() : component;
        }

        /// <summary>
        /// Non-generic form of the same get-or-add, for types known only at runtime; the component
        /// is returned as object.
        /// </summary>
        public static object TouchComponent(this GameObject go, Type type)
        {
            if (null == go)
            {
                LogManager.LogError("Can't touch component of a null game object!!!");
                return null;
            }
            Component component = go.GetComponent(type);
            return null == component ? go.AddComponent(type) : component;
        }

        public static T TouchAutoInjectUI<T>(this GameObject go) where T : UI.AutoInjectUI
        {
            return UI.AutoInjectUI.TouchAutoInjectUI<T>(go);
        }

        /// <summary>
        /// Removes only the first component of type T found, using DestroyImmediate so it is gone
        /// before the call returns.
        /// </summary>
        public static void RemoveComponent<T>(this GameObject go) where T : Component
        {
            if (null == go)
            {
                LogManager.LogError("Can't remove component of a null game object!!!");
                return;
            }
            T t = go.GetComponent<T>();
            if (null != t)
                Object.DestroyImmediate(t);
        }

        public static void RemoveComponent(this GameObject go, Type type)
        {
            if (null == go)
            {
                LogManager.LogError("Can't remove component of a null game object!!!");
                return;
            }
            Component component = go.GetComponent(type);
            if (null != component)
                Object.DestroyImmediate(component);
        }

        /// <summary>
        /// Sets the layer on go and, by default, on every descendant. The recursive call leaves out
        /// the flag, so it takes the default of true and the whole subtree is covered.
        /// </summary>
        public static void SetLayer(this GameObject go, int layer, bool isRecusively = true)
        {
            if (null == go)
            {
                return;
            }
            go.layer = layer;

            if (!isRecusively)
            {
                return;
            }

            for (int i = 0, length = go.transform.childCount; i < length; ++i)
            {
                Transform child = go.transform.GetChild(i);
                SetLayer(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Builds a bitmask with one bit per layer index, e.g. layers 5 and 8 give 32 + 256 = 288.
        /// Bits are added rather than ORed, so a repeated index carries into the next bit: 5 and 5
        /// give 64. No layers give 0.
        /// </summary>
        public static int CalcCullingMask(params int[] layers)
        {
            int cullingMask = 0;
            foreach (int i in layers)
            {
                cullingMask += 1 << i;
            }
            return cullingMask;
        }

        /// <summary>
        /// True only when every listed layer bit is set in totalLayer; with no layers given it
        /// returns true.
        /// </summary>
        public static bool ContainsLayer(int totalLayer, params int[] layers)
        {
            foreach (int layer in layers)
            {
                if (0 == (totalLayer & (1 << layer)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds each path in turn and returns the object from the last one; an empty sequence
        /// returns null.
        /// </summary>
        public static GameObject InstantiateByHierarchyPath(IEnumerable<string> hierarchyStructure)
        {
            GameObject go = null;
            foreach (string hierarchyPath in hierarchyStructure)
            {
                go = InstantiateByHierarchyPath(hierarchyPath);
            }
            return go;
        }

        /// <summary>
        /// Walks the path segments. The first segment is looked up scene-wide with GameObject.Find,
        /// or created at the root. Each later segment is searched among the previous object's
        /// direct children and created there if absent, so existing nodes are reused. The object
        /// for the final segment is returned.
        /// </summary>
        public static GameObject InstantiateByHierarchyPath(string instanceHierarchyPath)
        {
            if (string.IsNullOrEmpty(instanceHierarchyPath)) 
            {
                return null;
            }
            // Empty entries are dropped, so leading, trailing or doubled separators add no levels;
            // a path made only of separators returns null.
            string[] hierarchyInformations = instanceHierarchyPath.Split(StringUtils.Diagonals,
                StringSplitOptions.RemoveEmptyEntries);
            GameObject beginCreateGo = null;
            GameObject createdGo = null;
            foreach (string hierarchyInformation in hierarchyInformations)
            {
                GameObject go;
                if (null == createdGo)
                {
                    go = GameObject.Find(hierarchyInformation) ?? new GameObject(hierarchyInformation);
                }
                else
                {
                    Transform findGo = createdGo.transform.Find(hierarchyInformation);
                    go = findGo ? findGo.gameObject : new GameObject(hierarchyInformation);
                    // For a child that was found, this reassigns the same parent; a newly created
                    // object is attached under the previous level here.
                    go.transform.parent = createdGo.transform;
                }
                createdGo = go;
                beginCreateGo = createdGo;
            }
            return beginCreateGo;
        }

        /// <summary>
        /// Clones asset under parent and records where it came from. An explicit resourcePath wins;
        /// otherwise the asset's own PrefabHelper path is copied, so clones of clones keep the
        /// source path.
        /// </summary>
        public static GameObject Instantiate(this GameObject asset, Transform parent, string resourcePath = null)
        {
            if (null == asset)
            {
                return null;
            }
            GameObject instance = Object.Instantiate(asset, parent);
            if (null == instance)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(resourcePath)) 
            {
                instance.TouchComponent<PrefabHelper>().ResourcePath = resourcePath;
                return instance;
            }
            PrefabHelper prefabHelper = asset.GetComponent<PrefabHelper>();
            if (null != prefabHelper)
            {
                instance.TouchComponent<PrefabHelper>().ResourcePath = prefabHelper.ResourcePath;
            }
            return instance;
        }

        /// <summary>
        /// Same as the overload above, but places the clone at the given world position and
        /// rotation.
        /// </summary>
        public static GameObject Instantiate(this GameObject asset, Transform parent, Vector3 position,
            Quaternion rotation, string resourcePath = null)
        {
            if (null == asset)
            {
                return null;
            }
            GameObject instance = Object.Instantiate(asset, position, rotation, parent);
            if (null == instance)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(resourcePath))
            {
                instance.TouchComponent<PrefabHelper>().ResourcePath = resourcePath;
                return instance;
            }
            PrefabHelper prefabHelper = asset.GetComponent<PrefabHelper>();
            if (null != prefabHelper)
            {
                instance.TouchComponent<PrefabHelper>().ResourcePath = prefabHelper.ResourcePath;
            }
            return instance;
        }

        /// <summary>
        /// A GameObject with a RectTransform or Canvas is treated as UI, and its UI resources are
        /// released through UIModel before Unity destroys it at the end of the frame.
        /// </summary>
        public static void Destroy(this Object obj)
        {
            if (null == obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (null != go)
            {
                if (null != go.GetComponent<RectTransform>() || null != go.GetComponent<Canvas>())
                {
                    UIModel.ReleaseUIResource(go.transform);
                }
            }
            Object.Destroy(obj);
        }

        /// <summary>
        /// Immediate counterpart of Destroy, with the same UI release step first.
        /// </summary>
        public static void DestroyImmediate(this Object obj)
        {
            if (null == obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (null != go)
            {
                if (null != go.GetComponent<RectTransform>() || null != go.GetComponent<Canvas>())
                {
                    UIModel.ReleaseUIResource(go.transform);
                }
            }
            Object.DestroyImmediate(obj);
        }

        /// <summary>
        /// Skips null objects and any call that would not change activeSelf.
        /// </summary>
        public static void SetActiveSilent(this GameObject objet, bool mbool)
        {
            if (null == objet || objet.activeSelf == mbool)
            {
                return;
            }
            objet.SetActive(mbool);
        }

        /// <summary>
        /// Scans objects with the given tag and returns the first whose name matches exactly. An
        /// empty name logs an error, while an empty tag just returns null. FindGameObjectsWithTag
        /// only returns active objects.
        /// </summary>
        public static GameObject FindGameObjectWithNameAndTag(string name, string tag)
        {
            if (string.IsNullOrEmpty(name))
            {
                LogManager.LogError("name must not be null");
                return null;
            }

            if (string.IsNullOrEmpty(tag))
            {
                return null;
            }

            GameObject[] selectGos = GameObject.FindGameObjectsWithTag(tag);
            foreach (GameObject findGo in selectGos)
            {
                if (findGo.name == name)
                {
                    return findGo;
                }
            }
            return null;
        }

        /// <summary>
        /// Editor-only check that logs the local transform of an object that is not normalized,
        /// together with resourcePath. Objects with a RectTransform are exempt.
        /// </summary>
        public static void CheckNormalize(this GameObject go, string resourcePath = null)
        {
            if (!Application.isEditor)
            {
                return;
            }

            if (null == go)
            {
                return;
            }

            if (go.IsNormalized())
            {
                return;
            }
            if (null != go.GetComponent<RectTransform>())
            {
                return;
            }
            LogManager.LogError(resourcePath, " 预设不是标准化的 position:",
                go.transform.localPosition, ",rotation:", go.transform.localEulerAngles,
                ",scale:", go.transform.localScale);
        }
    }
}    
