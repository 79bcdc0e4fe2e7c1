// Stands in for Unity's serialization rules, shared by Instantiate, JsonUtility and the prefab loader:
// which fields are serialized (public or [SerializeField], not static/readonly/[NonSerialized], base
// classes first), which types are (primitives, enums, strings, Unity objects and structs, [Serializable]
// classes and structs, List<T> and T[] of those), plus ISerializationCallbackReceiver.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    internal static class SerializationRules
    {
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_allFields = new ConcurrentDictionary<Type, FieldInfo[]>();
        /// <summary>
        /// Unity also stops at depth 10 but logs a warning, whereas here deeper levels are silently
        /// skipped or copied as null.
        /// </summary>
        const int MaxDepth = 10;

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(object)
                || t == typeof(ValueType);
        }

        internal static bool IsBuiltIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        static List<Type> Chain(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                chain.Insert(0, t);
            return chain;
        }

        internal static FieldInfo[] Fields(Type type)
        {
            return s_fields.GetOrAdd(type, t =>
            {
                var list = new List<FieldInfo>();
                foreach (var c in Chain(t))
                {
                    foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Backing fields of auto-properties are skipped even when marked [field:
                        // SerializeField], which Unity does serialize.
                        if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                            continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                            continue;
                        if (!IsSerializable(f.FieldType, true))
                            continue;
                        list.Add(f);
                    }
                }
                return list.ToArray();
            });
        }

        internal static FieldInfo[] CopyFields(Type type)
        {
            if (!IsBuiltIn(type))
                return Fields(type);
            return s_allFields.GetOrAdd(type, t =>
            {
                var list = new List<FieldInfo>();
                foreach (var c in Chain(t))
                {
                    foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))
                            continue;
                        list.Add(f);
                    }
                }
                return list.ToArray();
            });
        }

        internal static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (allowCollection)
            {
                var element = ElementType(t);
                if (element != null)
                    return ElementType(element) == null && IsSerializable(element, false);
            }
            if (t.IsArray || t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
                return ctor.Invoke(null);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool HasDefaultConstructor(Type t)
        {
            return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static object EmptyValue(Type t, int depth)
        {
            if (t == typeof(string))
                return "";
            var element = ElementType(t);
            if (element != null)
                return t.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(t);
            if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && depth < MaxDepth && IsSerializable(t, false))
            {
                var o = CreateInstance(t);
                FillNulls(o, depth + 1);
                return o;
            }
            return null;
        }

        internal static void FillNulls(object o, int depth)
        {
            if (depth >= MaxDepth)
                return;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType))
                    continue;
                if (f.GetValue(o) == null)
                {
                    var empty = EmptyValue(f.FieldType, depth);
                    if (empty != null)
                        f.SetValue(o, empty);
                }
            }
        }

        internal static void BeforeSerialize(object o, int depth)
        {
            if (o == null || depth >= MaxDepth)
                return;
            var receiver = o as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnBeforeSerialize();
            foreach (var f in Fields(o.GetType()))
                VisitNested(f.FieldType, f.GetValue(o), depth, BeforeSerialize);
        }

        static void VisitNested(Type declared, object value, int depth, Action<object, int> visit)
        {
            if (value == null || value is Object || declared.IsPrimitive || declared.IsEnum || declared == typeof(string))
                return;
            if (ElementType(declared) != null)
            {
                foreach (var item in (System.Collections.IEnumerable)value)
                    if (item != null && !(item is Object) && !item.GetType().IsPrimitive && !(item is string) && !item.GetType().IsEnum)
                        visit(item, depth + 1);
                return;
            }
            visit(value, depth + 1);
        }

        internal static object DeepCopy(Type declared, object value, IDictionary<object, object> map, int depth)
        {
            if (value == null)
                return null;
            var obj = value as Object;
            if ((object)obj != null)
            {
                object mapped;
                if (map != null && map.TryGetValue(obj, out mapped))
                    return mapped;
                return obj;
            }
            // Copies by the value's runtime type, so a subclass stored in a base-typed field keeps
            // its subclass and extra fields, whereas Unity's copy uses the declared field type and
            // loses them.
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return value;
            if (depth >= MaxDepth)
                return null;
            var element = ElementType(t);
            if (element != null)
            {
                if (t.IsArray)
                {
                    var src = (Array)value;
                    var dst = Array.CreateInstance(element, src.Length);
                    for (int i = 0; i < src.Length; i++)
                        dst.SetValue(DeepCopy(element, src.GetValue(i), map, depth + 1), i);
                    return dst;
                }
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var item in (System.Collections.IList)value)
                    list.Add(DeepCopy(element, item, map, depth + 1));
                return list;
            }
            if (!IsSerializable(t, false))
                return value;
            object copy;
            if (t.IsValueType)
                copy = value;
            else
                copy = CreateInstance(t);
            foreach (var f in Fields(t))
                f.SetValue(copy, DeepCopy(f.FieldType, f.GetValue(value), map, depth + 1));
            return copy;
        }
    }
}
