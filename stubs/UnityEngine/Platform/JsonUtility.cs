// Stand-in for UnityEngine.JsonUtility: Newtonsoft.Json over the fields Unity serializes (public or
// [SerializeField], not [NonSerialized], never properties). Unity does not run here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Turns objects into JSON and back, field by field as Unity does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            StringWriter text = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                // Unity indents by four spaces.
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                JsonSerializer.Create(settings).Serialize(writer, obj);
            }
            return text.ToString();
        }

        /// <summary>Public and [SerializeField] instance fields, no properties.</summary>
        class FieldsResolver : DefaultContractResolver
        {
            // Base class fields first, each class in declaration order, as Unity writes them.
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                if (objectType.BaseType != null && objectType.BaseType != typeof(object))
                {
                    members.AddRange(GetSerializableMembers(objectType.BaseType));
                }
                foreach (FieldInfo field in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly)
                    {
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
                return property;
            }
        }
    }
}
