// Stand-in for UnityEngine.JsonUtility: fields only (public or [SerializeField]), as Unity serializes them.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonSerializerOptions sOptions, sPretty;

        static JsonSerializerOptions Options(bool pretty)
        {
            if (sOptions == null)
            {
                var resolver = new DefaultJsonTypeInfoResolver();
                resolver.Modifiers.Add(FieldsOnly);
                sOptions = new JsonSerializerOptions
                {
                    TypeInfoResolver = resolver,
                    IncludeFields = true,
                    NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                };
                sPretty = new JsonSerializerOptions(sOptions) { WriteIndented = true };
            }
            return pretty ? sPretty : sOptions;
        }

        static void FieldsOnly(JsonTypeInfo info)
        {
            // Dictionary fields are left to System.Text.Json and get written here, unlike Unity's
            // JsonUtility, which skips them.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))) info.Properties.RemoveAt(i);
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<SerializeField>() == null || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray) return "{}";
            return JsonSerializer.Serialize(obj, t, Options(prettyPrint));
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, Options(false));
    }
}
