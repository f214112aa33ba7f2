/*
 * Stand-in for the Unity engine: PlayerPrefs, kept in one file per user, and JsonUtility, which
 * hands on to Newtonsoft.Json with Unity's serializer rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> table;

        /// <summary>
        /// Read from the file on first use.
        /// </summary>
        private static Dictionary<string, string> Table => table ??= File.Exists(EngineHost.PlayerPrefsPath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(EngineHost.PlayerPrefsPath))
            : new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            Table[key] = value;
        }

        public static string GetString(string key)
        {
            return Table.TryGetValue(key, out string value) ? value : "";
        }

        public static bool HasKey(string key)
        {
            return Table.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Table.Clear();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(EngineHost.PlayerPrefsPath)));
            File.WriteAllText(EngineHost.PlayerPrefsPath, JsonConvert.SerializeObject(Table));
        }

        /// <summary>
        /// On quit: written, then read again on the next first use.
        /// </summary>
        internal static void Close()
        {
            if (table != null)
                Save();
            table = null;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// The root object is made with its parameterless constructor.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            T result = Activator.CreateInstance<T>();
            JsonConvert.PopulateObject(json, result, settings);
            return result;
        }

        /// <summary>
        /// Unity's rule: public and [SerializeField] instance fields, less [NonSerialized] and
        /// read-only ones.
        /// </summary>
        internal static bool IsSerialized(FieldInfo field)
        {
            // Unlike Unity, this check ignores the field's type, so here Dictionary fields are
            // written by Newtonsoft and nested class fields are written without [Serializable];
            // Unity skips Dictionary fields and needs [Serializable] on nested custom classes.
            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly;
        }

        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(field))
                            members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }

            /// <summary>
            /// Nested objects are made without a constructor, as Unity makes them.
            /// </summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }
    }
}
