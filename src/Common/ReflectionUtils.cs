/*
 * Finds the members of a type that carry a given attribute, pairs each member with each matching
 * attribute instance, and hands the pairs one by one to a caller's callback. Lookups can be stored
 * in a static cache keyed by the type and the attribute type, so later scans of the same pair skip
 * reflection. Two extension helpers create an instance through Activator and call a named static
 * method, logging failures.
 */
namespace com.bribevex.Common {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Wintellect.PowerCollections;

    public static class ReflectionUtils {
        /// <summary>
        /// Keyed by (scanned type, attribute type); the list is stored and returned as is, so every
        /// caller shares it.
        /// </summary>
        private static readonly PairKeyDictionary<System.Type, System.Type, List<Pair<MemberInfo, System.Attribute>>> s_ReflectionCache = new PairKeyDictionary<System.Type, System.Type, List<Pair<MemberInfo, System.Attribute>>>();

        private static List<Pair<MemberInfo, System.Attribute>> GetMemberInfoAndAttributePairs<T>(Type type, bool needCache) where T : System.Attribute {
            List<Pair<MemberInfo, System.Attribute>> pairs;

            // The cache is checked even when needCache is false, so a list stored by an earlier
            // caching call is still reused.
            if (s_ReflectionCache.TryGetValue(type, typeof(T), out pairs)) {
                return pairs;
            }

            pairs = new List<Pair<MemberInfo, System.Attribute>>(16);
            MemberInfo[] infos = type.GetMembers(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
            Type customAttributeType = typeof(T);
            for (int i = 0; i < infos.Length; i++) {
                if (!System.Attribute.IsDefined(infos[i], customAttributeType)) {
                    continue;
                }

                // A member with several T attributes yields one pair per attribute, e.g. two [T]
                // on one field give two pairs.
                var attributes = (T[])System.Attribute.GetCustomAttributes(infos[i], customAttributeType);
                for (int j = 0; j < attributes.Length; j++) {
                    pairs.Add(new Pair<MemberInfo, System.Attribute>(infos[i], attributes[j]));
                }
            }
            if (needCache) {
                s_ReflectionCache.Add(type, typeof(T), pairs);
            }

            return pairs;
        }

        private static void HandleList<AttribyteType, MemberType>(object instance, Action<object, MemberType, AttribyteType> pro, List<Pair<MemberInfo, System.Attribute>> list) where AttribyteType : System.Attribute where MemberType : MemberInfo {
            foreach (var item in list) {
                // Every member carrying the attribute must be a MemberType, or this cast throws.
                MemberType member = (MemberType)item.First;
                AttribyteType attribute = (AttribyteType)item.Second;
                pro.Invoke(instance, member, attribute);
            }
        }

        public static void ProcessStaticFieldWithCustomAttributes<T>(Type type, Action<object, FieldInfo, T> pro) where T : System.Attribute {
            List<Pair<MemberInfo, System.Attribute>> pairs = GetMemberInfoAndAttributePairs<T>(type, false);
            // Static fields have no owner, so the callback receives null as its instance.
            HandleList<T, FieldInfo>(null, pro, pairs);
        }

        public static void ProcessMemberWithCustomAttribute<T, MemberType>(object instance, Action<object, MemberType, T> pro, bool needCache) where T : System.Attribute where MemberType : MemberInfo {
            // The scan uses the runtime type of instance, which must not be null.
            HandleList<T, MemberType>(instance, pro, GetMemberInfoAndAttributePairs<T>(instance.GetType(), needCache));
        }

        public static object New(this Type type, params object[] args) {
            try {
                // No arguments picks the parameterless constructor; any construction failure is
                // logged and turns into null.
                if (args == null || args.Length == 0) {
                    return Activator.CreateInstance(type);
                } else {
                    return Activator.CreateInstance(type, args);
                }
            } catch (System.Exception e) {
                LogManager.LogException(e);
                return null;
            }
        }

        public static void CallStaticFunction(this Type type, string methodName, params object[] args) {
            MethodInfo info = type.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);
            // A missing method is only logged, so the call silently does nothing.
            if (info == null) {
                LogManager.LogError(type, "中找不到静态函数：", methodName);
            } else {
                info.Invoke(null, args);
            }
        }
    }
}
