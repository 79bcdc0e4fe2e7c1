// The engine stand-in's Instantiate: a deep copy of the GameObject hierarchy (names, tags, layers, active
// flags, transforms) and of every component's serialized fields (see SerializationRules), with references
// to objects and components inside the copied hierarchy remapped to the copy. The copy enters the scene,
// then gets Awake/OnEnable as Unity gives them. Other assets are copied field by field.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component comp)
                srcGo = comp.m_gameObject;
            if ((object)srcGo == null)
                return CloneAsset(original, map);

            var pairs = new List<KeyValuePair<Component, Component>>();
            var copy = CopyTree(srcGo, map, pairs);
            foreach (var pair in pairs)
                CopyFields(pair.Key, pair.Value, map);
            copy.m_name = srcGo.m_name + "(Clone)";

            var srcT = srcGo.transform;
            var t = copy.transform;
            SetScene(copy);
            if (parent != null)
            {
                World.Attach(copy, parent.gameObject);
                if (worldPositionStays)
                {
                    t.position = srcT.position;
                    t.rotation = srcT.rotation;
                }
            }
            else
            {
                World.AddRoot(copy);
                if (srcGo.m_parent != null)
                {
                    t.position = srcT.position;
                    t.rotation = srcT.rotation;
                }
            }
            if (position.HasValue)
                t.position = position.Value;
            if (rotation.HasValue)
                t.rotation = rotation.Value;
            if (copy.activeInHierarchy)
                World.Activate(copy);
            return (Object)map[original];
        }

        static void SetScene(GameObject go)
        {
            go.m_isAsset = false;
            foreach (var child in go.m_children)
                SetScene(child);
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.m_name, true, src.transform is RectTransform);
            map[src] = dst;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            dst.m_activeSelf = src.m_activeSelf;
            dst.m_placeholder = src.m_placeholder;
            dst.transform.CopyFrom(src.transform);
            map[src.transform] = dst.transform;
            for (int i = 1; i < src.m_components.Count; i++)
            {
                var c = src.m_components[i];
                if (c.m_destroyed)
                    continue;
                var d = World.CreateComponent(c.GetType(), dst);
                dst.m_components.Add(d);
                if (c is Behaviour b)
                    ((Behaviour)d).m_enabled = b.m_enabled;
                d.hideFlags = c.hideFlags;
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (var child in src.m_children)
            {
                if (child.m_destroyed)
                    continue;
                var cc = CopyTree(child, map, pairs);
                cc.m_parent = dst;
                dst.m_children.Add(cc);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializationRules.CopyFields(src.GetType()))
                f.SetValue(dst, SerializationRules.DeepCopy(f.FieldType, f.GetValue(src), map, 0));
        }

        static Object CloneAsset(Object original, Dictionary<object, object> map)
        {
            var copy = Assets.CreateBlank(original.GetType(), original.m_name + "(Clone)");
            copy.hideFlags = original.hideFlags;
            if (original is TextAsset text)
                ((TextAsset)copy).m_bytes = (byte[])text.m_bytes.Clone();
            map[original] = copy;
            CopyFields(original, copy, map);
            return copy;
        }
    }
}
