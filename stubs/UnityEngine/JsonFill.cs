// Stand-in for the Unity engine (not Unity's API): fills an asset's public and [SerializeField] fields from JSON, as Unity's
// serializer does, for Resources.Load of a ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    static class JsonFill
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                Fill(objectToOverwrite, doc.RootElement);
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
                    if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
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
            // Any class or struct is created and filled here, with or without [Serializable];
            // Unity's serializer skips fields whose custom type lacks that attribute.
            object obj = existing ?? Activator.CreateInstance(type, true);
            Fill(obj, v);
            return obj;
        }
    }
}
