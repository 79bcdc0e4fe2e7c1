// Stands in for UnityEngine.JsonUtility with Unity's rules: public and [SerializeField] fields (private ones
// in base classes too), [NonSerialized] skipped, nested [Serializable] classes and structs, List<T> and
// arrays, enums as ints, object references as instanceIDs, ISerializationCallbackReceiver before writing
// and after reading, types without a parameterless constructor, FromJson/FromJsonOverwrite/ToJson.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            var t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || SerializationRules.ElementType(t) != null)
                return "{}";
            var sb = new StringBuilder();
            WriteObject(sb, obj, t, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            if (type == null)
                throw new ArgumentNullException("type");
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (type.IsAbstract || type.IsInterface || type.IsPrimitive || type == typeof(string) || SerializationRules.ElementType(type) != null)
                throw new ArgumentException("JSON must represent an object type.");
            using (var doc = Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                bool initialized = SerializationRules.HasDefaultConstructor(type);
                var obj = SerializationRules.CreateInstance(type);
                ReadInto(obj, doc.RootElement, 0);
                if (!initialized)
                    SerializationRules.FillNulls(obj, 0);
                return obj;
            }
        }

        static JsonDocument Parse(string json)
        {
            try
            {
                return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        static void ReadInto(object obj, JsonElement element, int depth)
        {
            foreach (var f in SerializationRules.Fields(obj.GetType()))
            {
                JsonElement value;
                if (!TryGetProperty(element, f, out value))
                    continue;
                bool ok;
                var v = ReadValue(f.FieldType, value, f.GetValue(obj), depth + 1, out ok);
                if (ok)
                    f.SetValue(obj, v);
            }
            var receiver = obj as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnAfterDeserialize();
        }

        static bool TryGetProperty(JsonElement element, FieldInfo f, out JsonElement value)
        {
            if (element.TryGetProperty(f.Name, out value))
                return true;
            foreach (var old in f.GetCustomAttributes<Serialization.FormerlySerializedAsAttribute>())
                if (element.TryGetProperty(old.oldName, out value))
                    return true;
            return false;
        }

        static object ReadValue(Type t, JsonElement e, object existing, int depth, out bool ok)
        {
            ok = true;
            try
            {
                if (t == typeof(string))
                {
                    if (e.ValueKind == JsonValueKind.String)
                        return e.GetString();
                    if (e.ValueKind == JsonValueKind.Number || e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                        return e.GetRawText();
                    ok = false;
                    return null;
                }
                if (t == typeof(bool))
                {
                    if (e.ValueKind == JsonValueKind.True) return true;
                    if (e.ValueKind == JsonValueKind.False) return false;
                    if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0.0;
                    ok = false;
                    return null;
                }
                if (t.IsEnum)
                {
                    if (e.ValueKind == JsonValueKind.Number)
                        return Enum.ToObject(t, (long)e.GetDouble());
                    if (e.ValueKind == JsonValueKind.String)
                        return Enum.Parse(t, e.GetString(), true);
                    ok = false;
                    return null;
                }
                if (t.IsPrimitive)
                {
                    if (e.ValueKind == JsonValueKind.Number)
                    {
                        if (t == typeof(float)) return e.GetSingle();
                        if (t == typeof(double)) return e.GetDouble();
                        long l;
                        if (e.TryGetInt64(out l))
                            return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                        ulong ul;
                        if (e.TryGetUInt64(out ul))
                            return Convert.ChangeType(ul, t, CultureInfo.InvariantCulture);
                        return Convert.ChangeType(Math.Truncate(e.GetDouble()), t, CultureInfo.InvariantCulture);
                    }
                    if (e.ValueKind == JsonValueKind.String)
                        return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                    if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                        return Convert.ChangeType(e.ValueKind == JsonValueKind.True, t, CultureInfo.InvariantCulture);
                    ok = false;
                    return null;
                }
                if (typeof(Object).IsAssignableFrom(t))
                {
                    ok = false;
                    return null;
                }
                if (depth >= MaxDepth)
                {
                    ok = false;
                    return null;
                }
                var element = SerializationRules.ElementType(t);
                if (element != null)
                {
                    if (e.ValueKind != JsonValueKind.Array)
                    {
                        ok = false;
                        return null;
                    }
                    var list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(element));
                    foreach (var item in e.EnumerateArray())
                    {
                        bool itemOk;
                        var v = ReadValue(element, item, null, depth + 1, out itemOk);
                        list.Add(itemOk ? v : DefaultOf(element));
                    }
                    if (!t.IsArray)
                        return list;
                    var array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                if (e.ValueKind != JsonValueKind.Object)
                {
                    ok = false;
                    return null;
                }
                object target = existing;
                bool created = false;
                if (target == null || t.IsValueType)
                {
                    if (target == null)
                    {
                        created = !SerializationRules.HasDefaultConstructor(t);
                        target = SerializationRules.CreateInstance(t);
                    }
                }
                ReadInto(target, e, depth);
                if (created)
                    SerializationRules.FillNulls(target, depth);
                return target;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException || ex is ArgumentException)
            {
                ok = false;
                return null;
            }
        }

        static object DefaultOf(Type t)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        static void WriteObject(StringBuilder sb, object obj, Type type, bool pretty, int depth)
        {
            var receiver = obj as ISerializationCallbackReceiver;
            if (receiver != null)
                receiver.OnBeforeSerialize();
            var fields = SerializationRules.Fields(type);
            sb.Append('{');
            bool first = true;
            foreach (var f in fields)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.FieldType, f.GetValue(obj), pretty, depth + 1);
            }
            if (!first)
                NewLine(sb, pretty, depth);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, Type t, object value, bool pretty, int depth)
        {
            if (t == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
                return;
            }
            if (t == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
                return;
            }
            if (t.IsEnum)
            {
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                return;
            }
            if (t == typeof(float))
            {
                sb.Append(FormatReal(((float)value).ToString("R", CultureInfo.InvariantCulture)));
                return;
            }
            if (t == typeof(double))
            {
                sb.Append(FormatReal(((double)value).ToString("R", CultureInfo.InvariantCulture)));
                return;
            }
            if (t == typeof(char))
            {
                sb.Append(((int)(char)value).ToString(CultureInfo.InvariantCulture));
                return;
            }
            if (t.IsPrimitive)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = value as Object;
                sb.Append('{');
                NewLine(sb, pretty, depth + 1);
                sb.Append(pretty ? "\"instanceID\": " : "\"instanceID\":").Append(o ? o.GetInstanceID() : 0);
                NewLine(sb, pretty, depth);
                sb.Append('}');
                return;
            }
            var element = SerializationRules.ElementType(t);
            if (element != null)
            {
                sb.Append('[');
                bool first = true;
                if (value != null)
                {
                    foreach (var item in (IEnumerable)value)
                    {
                        if (!first)
                            sb.Append(',');
                        first = false;
                        NewLine(sb, pretty, depth + 1);
                        WriteValue(sb, element, item, pretty, depth + 1);
                    }
                }
                if (!first)
                    NewLine(sb, pretty, depth);
                sb.Append(']');
                return;
            }
            if (depth >= MaxDepth)
            {
                sb.Append("{}");
                return;
            }
            if (value == null)
                value = SerializationRules.EmptyValue(t, depth) ?? SerializationRules.CreateInstance(t);
            WriteObject(sb, value, t, pretty, depth);
        }

        static string FormatReal(string s)
        {
            foreach (var c in s)
                if (c == '.' || c == 'E' || c == 'e' || c == 'N' || c == 'I')
                    return s;
            return s + ".0";
        }

        static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (!pretty)
                return;
            sb.Append('\n');
            sb.Append(' ', depth * 4);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20)
                            sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
