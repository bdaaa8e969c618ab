/*
 * Reads and writes JSON with Newtonsoft.Json but picks members by FullSerializer's rules. One
 * contract resolver, held in a single shared settings object, decides the members for both
 * directions. Deserialize turns a JSON error into default(T) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FullSerializer;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WelteLor.Serialization
{
    /// <summary>
    /// Writes and reads JSON as FullSerializer does: public fields, public properties that can be
    /// set, and members of any visibility marked [fsProperty], each under its own name. Read-only
    /// properties are not written.
    /// </summary>
    public static class JsonIO
    {
        /// <summary>
        /// Replace gives a member that already holds an object or list a new one from the JSON,
        /// rather than merging the JSON into what the constructor put there.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FsContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string Serialize<T>(T value, bool pretty)
        {
            return JsonConvert.SerializeObject(value, typeof(T), pretty ? Formatting.Indented : Formatting.None, Settings);
        }

        /// <summary>
        /// Returns default(T) when the text is not JSON of that shape.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, Settings);
            }
            catch (JsonException)
            {
                // Only JsonException and its subclasses are caught; other exceptions still reach
                // the caller.
                return default(T);
            }
        }

        private class FsContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

                // Each base type is walked with DeclaredOnly because that is how private members
                // of base classes are found; GetMembers on the derived type does not return them.
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MemberInfo m in t.GetMembers(flags | BindingFlags.DeclaredOnly))
                    {
                        bool marked = m.IsDefined(typeof(fsPropertyAttribute), true);
                        FieldInfo f = m as FieldInfo;
                        PropertyInfo p = m as PropertyInfo;

                        // A [NonSerialized] field is skipped even when it is public or marked.
                        if (f != null && (marked || f.IsPublic) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            members.Add(f);
                        }
                        else if (p != null && p.GetIndexParameters().Length == 0 && p.CanRead && p.CanWrite
                            && (marked || (p.GetMethod.IsPublic && p.SetMethod.IsPublic)))
                        {
                            // Marking lets private accessors through, but a property still needs a
                            // getter, a setter and no index parameters.
                            members.Add(p);
                        }
                    }
                }

                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                // Both flags are forced on so the non-public members chosen above are read and
                // written like public ones.
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
