// Stand-in for the Unity engine: JsonUtility, filling the public and [SerializeField] fields of [Serializable] types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object target = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                Fill(objectToOverwrite, doc.RootElement);
            }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    WriteValue(w, obj, obj.GetType(), 0);
                }
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject)
                 && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    yield return f;
                }
        }

        static void Fill(object target, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonElement v, Type type, object existing)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
            if (type.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String) return Enum.Parse(type, v.GetString(), true);
                return Enum.ToObject(type, v.GetInt64());
            }
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String)
                    return Convert.ChangeType(double.Parse(v.GetString(), CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                    return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
                return Convert.ChangeType(v.GetInt64(), type, CultureInfo.InvariantCulture);
            }
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<object> items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray()) items.Add(Read(item, et, null));
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Read(item, et, null));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            object obj = existing ?? Activator.CreateInstance(type, true);
            Fill(obj, v);
            return obj;
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (value == null) { if (type == typeof(string)) w.WriteStringValue(""); else w.WriteNullValue(); return; }
            if (value is string) { w.WriteStringValue((string)value); return; }
            if (value is bool) { w.WriteBooleanValue((bool)value); return; }
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (value is float) { w.WriteNumberValue((float)value); return; }
            if (value is double) { w.WriteNumberValue((double)value); return; }
            if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (value is Object && depth > 0) { w.WriteStartObject(); w.WriteNumber("instanceID", ((Object)value).GetInstanceID()); w.WriteEndObject(); return; }
            IList list = value as IList;
            if (list != null)
            {
                Type et = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                w.WriteStartArray();
                foreach (object item in list) WriteValue(w, item, item != null ? item.GetType() : et, depth + 1);
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            if (depth < 10)
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(value), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }
    }
}
