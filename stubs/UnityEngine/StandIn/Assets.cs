// The engine stand-in's asset loader behind UnityEngine.Resources.
//
// A Resources path has no extension and is relative to the settings' `resources` folder.
//  - TextAsset: the real file `<path>` + one of .bytes .txt .json .xml .csv .html .htm .yaml .fnt; no file, no asset (null).
//  - GameObject: the prefab description `<path>.prefab.json` builds that hierarchy; without one the asset is a
//    blank placeholder (missing art): an empty GameObject (RectTransform) named after the asset whose named
//    children are created blank when Transform.Find looks them up. A component type asks for the component on
//    the prefab's root (added blank to a placeholder).
//  - Untyped Load: a text file, else a prefab description, else a placeholder GameObject.
//  - Any other UnityEngine.Object type (Sprite, Font, AudioClip, Material, Texture, ScriptableObject...): a blank
//    instance made by reflection, named after the asset. LoadAll of such a path (a sheet of missing art, e.g. a
//    sprite atlas) gives MissingArtSubAssets blanks: the Load one, then blanks named `<asset>_1`, `<asset>_2`...
// Loaded assets stay outside the scene (they get no messages); Instantiate copies them into it. The same
// path and type give the same instance until Engine.Reset.
//
// Prefab description format (`<path>.prefab.json`), one object per GameObject, all keys optional:
// {
//   "name": "Panel",                     default: the file's name for the root, "GameObject" below
//   "tag": "Untagged", "layer": 5, "active": true,
//   "rect": true,                        RectTransform (default) or plain Transform (false)
//   "transform": { "localPosition": [0,0,0], "localEulerAngles": [0,0,0], "localScale": [1,1,1],
//                  "anchorMin": [0.5,0.5], "anchorMax": [0.5,0.5], "pivot": [0.5,0.5],
//                  "sizeDelta": [100,100], "anchoredPosition": [0,0] },
//   "components": [
//     { "type": "UnityEngine.UI.Text",   full or unique short type name
//       "enabled": true,
//       "fields": { "fieldName": value } }
//   ],
//   "children": [ { ...the same shape... } ]
// }
// Field values follow the field's type: numbers, strings, booleans, enums (number or name); Vector2/3/4,
// Quaternion (x,y,z,w), Color (r,g,b,a) and Rect (x,y,width,height) as arrays or objects with those keys;
// lists and arrays as JSON arrays; [Serializable] classes as objects of their fields. A reference to a
// GameObject or component inside the prefab is { "ref": "Child/Grandchild" } ("" is the root), with
// "component": "TypeName" when the field's type does not say which; a reference to another asset is
// { "asset": "Resources/path" } (loaded with the field's type). Fields are set as Unity sets serialized
// fields: before Awake, without calling any code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Assets
    {
        static readonly string[] s_textExtensions = { ".bytes", ".txt", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        const string PrefabExtension = ".prefab.json";
        const int MissingArtSubAssets = 64;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        static readonly object s_lock = new object();

        internal static void Reset()
        {
            lock (s_lock)
                s_cache.Clear();
        }

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim().Trim('/');
        }

        static string FullPath(string path)
        {
            return Path.Combine(Engine.Settings.resources, path);
        }

        static string TextFile(string path)
        {
            foreach (var ext in s_textExtensions)
            {
                var f = FullPath(path + ext);
                if (File.Exists(f))
                    return f;
            }
            return null;
        }

        static string PrefabFile(string path)
        {
            var f = FullPath(path + PrefabExtension);
            return File.Exists(f) ? f : null;
        }

        static string AssetName(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        internal static Object Load(string path, Type type)
        {
            path = Normalize(path);
            if (path.Length == 0)
                return null;
            if (type == null || type == typeof(Object))
                type = TextFile(path) != null ? typeof(TextAsset) : typeof(GameObject);
            var key = type.FullName + "|" + path;
            // The lock lets any thread load and fill the shared cache here, whereas Unity allows
            // Resources.Load only on the main thread.
            lock (s_lock)
            {
                Object cached;
                if (s_cache.TryGetValue(key, out cached) && cached)
                    return cached;
                var asset = LoadUncached(path, type);
                if (asset != null)
                    s_cache[key] = asset;
                return asset;
            }
        }

        static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var text = TextFile(path);
                return text == null ? null : LoadText(text, path);
            }
            if (type == typeof(GameObject))
                return LoadGameObject(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)Load(path, typeof(GameObject));
                var c = go.GetComponent(type);
                if (c == null && go.m_placeholder && !type.IsAbstract)
                    c = go.AddComponent(type);
                return c;
            }
            // A path with no file behind it still yields a fresh blank of the requested type,
            // whereas Unity's Resources.Load returns null when no asset exists at the path.
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
                return CreateBlank(type, AssetName(path));
            return null;
        }

        static TextAsset LoadText(string file, string path)
        {
            var asset = new TextAsset();
            asset.m_bytes = File.ReadAllBytes(file);
            asset.m_name = AssetName(path);
            return asset;
        }

        static GameObject LoadGameObject(string path)
        {
            var file = PrefabFile(path);
            if (file != null)
                return PrefabBuilder.Build(file, AssetName(path));
            // Unity's Resources.Load gives null when no prefab exists at the path; here an empty
            // placeholder GameObject is returned instead.
            var go = new GameObject(AssetName(path), true, true);
            go.m_placeholder = true;
            return go;
        }

        internal static Object[] LoadAll(string path, Type type)
        {
            path = Normalize(path);
            var dir = FullPath(path);
            var result = new List<Object>();
            if (Directory.Exists(dir))
            {
                // A folder is searched together with its subfolders, and only prefab descriptions
                // and files with the text extensions count, so a typed request on a folder for,
                // say, Sprite gives an empty array; Unity's LoadAll returns every asset of that
                // type in the folder.
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var f in files)
                {
                    var rel = Path.GetRelativePath(Engine.Settings.resources, f).Replace('\\', '/');
                    string assetPath = null;
                    if (rel.EndsWith(PrefabExtension, StringComparison.Ordinal))
                    {
                        if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                            assetPath = rel.Substring(0, rel.Length - PrefabExtension.Length);
                    }
                    else if (Array.IndexOf(s_textExtensions, Path.GetExtension(f)) >= 0 && (type == typeof(Object) || type == typeof(TextAsset)))
                    {
                        assetPath = rel.Substring(0, rel.Length - Path.GetExtension(f).Length);
                    }
                    if (assetPath == null)
                        continue;
                    var asset = Load(assetPath, type == typeof(Object) ? null : type);
                    if (asset != null)
                        result.Add(asset);
                }
                return result.ToArray();
            }
            var single = Load(path, type == typeof(Object) ? null : type);
            if (single != null)
                result.Add(single);
            if (single != null && !(single is TextAsset || single is GameObject || single is Component))
            {
                lock (s_lock)
                {
                    for (int i = 1; i < MissingArtSubAssets; i++)
                    {
                        var key = single.GetType().FullName + "|" + path + "#" + i;
                        Object blank;
                        if (!s_cache.TryGetValue(key, out blank) || !blank)
                            s_cache[key] = blank = CreateBlank(single.GetType(), AssetName(path) + "_" + i);
                        result.Add(blank);
                    }
                }
            }
            return result.ToArray();
        }

        internal static Object CreateBlank(Type type, string name)
        {
            var o = (Object)RuntimeHelpers.GetUninitializedObject(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    ctor.Invoke(o, null);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
            }
            else
            {
                o.m_instanceId = new Object().m_instanceId;
            }
            o.m_name = name;
            return o;
        }

        internal static Type FindType(string name)
        {
            lock (s_types)
            {
                Type found;
                if (s_types.TryGetValue(name, out found))
                    return found;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var t = asm.GetType(name, false);
                    if (t != null)
                    {
                        found = t;
                        break;
                    }
                }
                if (found == null)
                {
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try
                        {
                            types = asm.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            types = e.Types;
                        }
                        foreach (var t in types)
                        {
                            if (t == null || t.Name != name || !typeof(Object).IsAssignableFrom(t))
                                continue;
                            if (found != null)
                                throw new InvalidOperationException("Type name '" + name + "' is ambiguous: " + found.FullName + ", " + t.FullName);
                            found = t;
                        }
                    }
                }
                if (found == null)
                    throw new InvalidOperationException("Type '" + name + "' not found");
                s_types[name] = found;
                return found;
            }
        }
    }

    internal static class PrefabBuilder
    {
        sealed class Pending
        {
            public object Target;
            public FieldInfo Field;
            public JsonElement Value;
        }

        internal static GameObject Build(string file, string assetName)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                var pending = new List<Pending>();
                var root = BuildNode(doc.RootElement, null, assetName, pending);
                foreach (var p in pending)
                    p.Field.SetValue(p.Target, Convert(p.Field.FieldType, p.Value, root, 0));
                return root;
            }
        }

        static GameObject BuildNode(JsonElement node, GameObject parent, string defaultName, List<Pending> pending)
        {
            bool rect = !node.TryGetProperty("rect", out var r) || r.GetBoolean();
            var go = new GameObject(Str(node, "name") ?? defaultName, true, rect);
            if (node.TryGetProperty("tag", out var tag))
                go.tag = tag.GetString();
            if (node.TryGetProperty("layer", out var layer))
                go.layer = layer.GetInt32();
            if (node.TryGetProperty("active", out var active))
                go.m_activeSelf = active.GetBoolean();
            if (parent != null)
                World.Attach(go, parent);
            if (node.TryGetProperty("transform", out var tr))
                ApplyTransform(go.transform, tr);
            if (node.TryGetProperty("components", out var comps))
            {
                foreach (var c in comps.EnumerateArray())
                {
                    var type = Assets.FindType(c.GetProperty("type").GetString());
                    var component = go.AddComponent(type);
                    if (c.TryGetProperty("enabled", out var en) && component is Behaviour b)
                        b.m_enabled = en.GetBoolean();
                    if (c.TryGetProperty("fields", out var fields))
                        Queue(component, fields, pending);
                }
            }
            if (node.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                    BuildNode(child, go, "GameObject", pending);
            return go;
        }

        static void Queue(object target, JsonElement fields, List<Pending> pending)
        {
            var all = SerializationRules.CopyFields(target.GetType());
            foreach (var p in fields.EnumerateObject())
            {
                FieldInfo field = null;
                foreach (var f in all)
                    if (f.Name == p.Name)
                        field = f;
                // A key that matches no serialized field stops the build with an exception,
                // whereas Unity's deserializer skips serialized data that matches no field.
                if (field == null)
                    throw new InvalidOperationException("Prefab field '" + p.Name + "' is not a serialized field of " + target.GetType().FullName);
                pending.Add(new Pending { Target = target, Field = field, Value = p.Value.Clone() });
            }
        }

        static string Str(JsonElement node, string key)
        {
            return node.TryGetProperty(key, out var v) ? v.GetString() : null;
        }

        static void ApplyTransform(Transform t, JsonElement tr)
        {
            foreach (var p in tr.EnumerateObject())
            {
                var v = (Vector4)Convert(typeof(Vector4), p.Value, null, 0);
                var rt = t as RectTransform;
                switch (p.Name)
                {
                    case "localPosition": t.localPosition = v; break;
                    case "localEulerAngles": t.localEulerAngles = v; break;
                    case "localScale": t.localScale = v; break;
                    case "anchorMin": rt.anchorMin = v; break;
                    case "anchorMax": rt.anchorMax = v; break;
                    case "pivot": rt.pivot = v; break;
                    case "sizeDelta": rt.sizeDelta = v; break;
                    case "anchoredPosition": rt.anchoredPosition = v; break;
                    default: throw new InvalidOperationException("Unknown transform key '" + p.Name + "'");
                }
            }
        }

        static object Convert(Type t, JsonElement v, GameObject root, int depth)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return v.GetString();
            if (t == typeof(bool))
                return v.GetBoolean();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive)
                return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect))
                return ConvertStruct(t, v);
            if (typeof(Object).IsAssignableFrom(t))
                return Reference(t, v, root);
            var element = SerializationRules.ElementType(t);
            if (element != null)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in v.EnumerateArray())
                    list.Add(Convert(element, item, root, depth + 1));
                if (!t.IsArray)
                    return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            var obj = SerializationRules.CreateInstance(t);
            var fields = SerializationRules.Fields(t);
            foreach (var p in v.EnumerateObject())
            {
                foreach (var f in fields)
                    if (f.Name == p.Name)
                        f.SetValue(obj, Convert(f.FieldType, p.Value, root, depth + 1));
            }
            return obj;
        }

        static object ConvertStruct(Type t, JsonElement v)
        {
            var n = new float[4];
            string[] keys = t == typeof(Color) ? new[] { "r", "g", "b", "a" } : t == typeof(Rect) ? new[] { "x", "y", "width", "height" } : new[] { "x", "y", "z", "w" };
            if (t == typeof(Color))
                n[3] = 1f;
            if (v.ValueKind == JsonValueKind.Array)
            {
                int i = 0;
                foreach (var item in v.EnumerateArray())
                    if (i < 4)
                        n[i++] = item.GetSingle();
            }
            else
            {
                for (int i = 0; i < 4; i++)
                    if (v.TryGetProperty(keys[i], out var item))
                        n[i] = item.GetSingle();
            }
            if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (t == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
            if (t == typeof(Quaternion)) return new Quaternion(n[0], n[1], n[2], n[3]);
            if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n[3]);
            return new Rect(n[0], n[1], n[2], n[3]);
        }

        static object Reference(Type t, JsonElement v, GameObject root)
        {
            if (v.TryGetProperty("asset", out var asset))
                return Assets.Load(asset.GetString(), t);
            var path = v.GetProperty("ref").GetString();
            var target = string.IsNullOrEmpty(path) || path == "." ? root.transform : root.transform.Find(path);
            if (target == null)
                throw new InvalidOperationException("Prefab reference '" + path + "' not found under " + root.name);
            if (v.TryGetProperty("component", out var comp))
                return target.gameObject.GetComponent(Assets.FindType(comp.GetString()));
            if (t == typeof(GameObject))
                return target.gameObject;
            if (t == typeof(Object))
                return target.gameObject;
            return target.gameObject.GetComponent(t);
        }
    }
}
