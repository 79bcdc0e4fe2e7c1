// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject as a plain device: every call is recorded in
// UnityStandIn.AndroidDevice.Calls and answered with the default of its return type (a Java object is answered
// with a new recorded AndroidJavaObject, as a device always has its activity and resolvers).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string ClassName;

        internal AndroidJavaObject(string className)
        {
            ClassName = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            AndroidDevice.Record(ClassName, "Call", methodName, args);
            return Answer<T>(methodName);
        }

        internal static T Answer<T>(string member)
        {
            // A Java object answer gets the member name as its ClassName, so calls on it are
            // recorded under that name; Unity's object would refer to the Java object that the
            // method returned.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
        }

        /// <summary>
        /// Releases nothing here; Unity's Dispose frees the reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidDevice.Record(ClassName, "CallStatic", methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            AndroidDevice.Record(ClassName, "CallStatic", methodName, args);
            return Answer<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            AndroidDevice.Record(ClassName, "GetStatic", fieldName, new object[0]);
            return Answer<T>(fieldName);
        }
    }
}

namespace UnityStandIn
{
    public sealed class AndroidCall
    {
        public string ClassName { get; internal set; }
        public string Kind { get; internal set; }
        public string Member { get; internal set; }
        public object[] Args { get; internal set; }

        public override string ToString()
        {
            return ClassName + "." + Member + "(" + string.Join(", ", Array.ConvertAll(Args, a => a is object[] items ? "[" + string.Join(", ", items) + "]" : Convert.ToString(a))) + ")";
        }
    }

    public static class AndroidDevice
    {
        private static readonly List<AndroidCall> s_Calls = new List<AndroidCall>();

        public static IReadOnlyList<AndroidCall> Calls
        {
            get
            {
                lock (s_Calls)
                {
                    return s_Calls.ToArray();
                }
            }
        }

        internal static void Record(string className, string kind, string member, object[] args)
        {
            lock (s_Calls)
            {
                s_Calls.Add(new AndroidCall { ClassName = className, Kind = kind, Member = member, Args = args ?? new object[0] });
            }
        }

        public static void Clear()
        {
            lock (s_Calls)
            {
                s_Calls.Clear();
            }
        }
    }
}
