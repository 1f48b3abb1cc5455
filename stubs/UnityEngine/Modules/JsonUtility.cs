// Stand-in for Unity's JsonUtility, built on Newtonsoft.Json with Unity's rules: public and
// [SerializeField] fields (base class first) of [Serializable] types (the top-level type needs no
// attribute); properties, dictionaries, [NonSerialized], readonly fields and UnityEngine.Object references
// are left out; enums are integers; objects are made with their parameterless constructor when they have
// one, otherwise without running a constructor; a JSON array replaces the list; FromJsonOverwrite keeps
// fields the JSON lacks. Null strings and lists are written as "" and [].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            DateParseHandling = DateParseHandling.None,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        /// <summary>
        /// A top-level array or list is written here as a JSON array, while Unity does not support
        /// top-level arrays and writes {} for them.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return Parse(() => JsonConvert.DeserializeObject(json, type, settings));
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (!string.IsNullOrEmpty(json)) Parse(() => { JsonConvert.PopulateObject(json, objectToOverwrite, settings); return null; });
        }

        static object Parse(Func<object> read)
        {
            try { return read(); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            static bool IsList(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

            // The field types Unity's serializer writes.
            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (IsList(t)) { var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; return !IsList(e) && Serializable(e); }
                if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
                if (t.IsValueType && t.Namespace == "UnityEngine") return true;
                return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    var level = new List<MemberInfo>();
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
                            level.Add(f);
                    members.InsertRange(0, level);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                var type = ((FieldInfo)member).FieldType;
                p.PropertyName = member.Name;
                p.Readable = p.Writable = true;
                p.Ignored = false;
                p.Converter = null;
                if (IsList(type)) p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                // Only strings and lists get an empty value, so a null field of a [Serializable]
                // class is written as null here, while Unity writes an object with default field
                // values.
                if (type == typeof(string) || IsList(type)) p.ValueProvider = new EmptyForNull(p.ValueProvider, type);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                var ctor = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                c.DefaultCreator = ctor != null ? () => ctor.Invoke(null) : () => RuntimeHelpers.GetUninitializedObject(objectType);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
        }

        // Unity writes a null string as "" and a null list or array as [].
        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public EmptyForNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target) =>
                inner.GetValue(target) ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
        }
    }
}
