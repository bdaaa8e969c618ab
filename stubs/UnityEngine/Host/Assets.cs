// Stand-in for the Unity engine's asset database: prefab, ScriptableObject and text files read from the Resources and bundle folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost {
    /// <summary>
    /// A GameObject (prefab, or the host's scene objects) is a JSON file {"name", "tag", "active", "components":
    /// [{"type": "Full.Type.Name", "fields": {..}}], "children": [..]}; a ScriptableObject or TextAsset is a JSON or
    /// text file; art is a blank placeholder named after its path. An asset bundle is a folder of such files.
    /// </summary>
    internal static class Assets {
        static readonly Type[] s_art = { typeof(Sprite), typeof(Texture), typeof(AudioClip), typeof(Material), typeof(Shader), typeof(Font), typeof(RuntimeAnimatorController) };
        static readonly string[] s_textExtensions = { ".txt", ".json", ".xml", ".bytes" };
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectConverter(), new ValueConverter() },
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });
        static GameObject s_refRoot;
        static string s_resources;
        static string s_streaming;

        /// <summary>Outside the repository by default: the system temp folder's TBGFV/PersistentData.</summary>
        internal static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "TBGFV", "PersistentData");

        internal static string ResourcesPath {
            get { return s_resources ?? (s_resources = Path.Combine(ProjectRoot(), "002_TBGFVUNITY", "Resources")); }
        }

        internal static string StreamingAssetsPath {
            get { return s_streaming ?? (s_streaming = Path.Combine(ProjectRoot(), "002_TBGFVUNITY", "StreamingAssets")); }
        }

        /// <summary>The first folder holding 002_TBGFVUNITY, from the app base directory up (else the working directory).</summary>
        static string ProjectRoot() {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent) {
                if (Directory.Exists(Path.Combine(dir.FullName, "002_TBGFVUNITY"))) return dir.FullName;
            }
            return Directory.GetCurrentDirectory();
        }

        static bool IsArt(Type type) {
            return s_art.Any(a => a.IsAssignableFrom(type));
        }

        internal static Object Placeholder(Type type, string name) {
            var o = (Object)Activator.CreateInstance(type, true);
            o.m_name = name;
            if (o is Sprite sprite) sprite.m_texture = (Texture2D)Placeholder(typeof(Texture2D), name);
            return o;
        }

        /// <summary>The asset at dir/path (path without extension) as that type; cached; null when there is no file (art never is).</summary>
        internal static Object Load(string dir, string path, Type type) {
            path = path.Replace('\\', '/').Trim('/');
            string key = dir + "|" + path + "|" + type.FullName;
            Object o;
            if (s_cache.TryGetValue(key, out o) && !o.m_destroyed) return o;
            string file = Path.Combine(dir, path);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            o = null;
            // Art types never read a file. Any path, present or not, gives a new blank placeholder
            // named after its last segment, which the cache then keeps. So a sprite, clip,
            // material or font is never null here, unlike Unity's Resources.Load and
            // AssetBundle.LoadAsset, which return null for an asset that does not exist.
            if (IsArt(type)) {
                o = Placeholder(type, name);
            } else if (typeof(Component).IsAssignableFrom(type)) {
                var go = (GameObject)Load(dir, path, typeof(GameObject));
                return go == null ? null : Engine.Find(go, type);
            } else if (type == typeof(GameObject)) {
                if (File.Exists(file + ".json")) o = BuildPrefab(ReadJson(file + ".json"), name, true);
            } else if (type == typeof(TextAsset)) {
                var ext = s_textExtensions.FirstOrDefault(e => File.Exists(file + e));
                if (ext != null) o = new TextAsset { m_name = name, m_text = File.ReadAllText(file + ext) };
            } else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && File.Exists(file + ".json")) {
                o = Placeholder(type, name);
                Populate(ReadJson(file + ".json"), o, null);
            }
            if (o != null) s_cache[key] = o;
            return o;
        }

        /// <summary>GameObject: the prefab files; TextAsset: the text files; a ScriptableObject type: the other .json files.</summary>
        internal static List<Object> LoadAll(string folder, Type type) {
            var result = new List<Object>();
            var dir = Path.Combine(ResourcesPath, folder);
            if (!Directory.Exists(dir)) return result;
            foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
                string ext = Path.GetExtension(file);
                string path = Path.GetRelativePath(ResourcesPath, file);
                path = path.Substring(0, path.Length - ext.Length);
                // Any type other than GameObject and TextAsset takes each .json file that is not a
                // prefab, and Load builds it as the requested type. A Sprite or AudioClip comes
                // back only as a placeholder for such a JSON file, never for an image or sound
                // file. Unity's Resources.LoadAll returns only assets that really are of that
                // type.
                bool take = type == typeof(TextAsset) ? s_textExtensions.Contains(ext)
                    : ext == ".json" && IsPrefab(ReadJson(file)) == (type == typeof(GameObject));
                var o = take ? Load(ResourcesPath, path, type) : null;
                if (o != null && !result.Contains(o)) result.Add(o);
            }
            return result;
        }

        /// <summary>The frames of a sprite sheet: "frames" from dir/name.json, else one.</summary>
        internal static Sprite[] Frames(string dir, string name) {
            string file = Path.Combine(dir, name + ".json");
            int count = File.Exists(file) ? (int?)ReadJson(file)["frames"] ?? 1 : 1;
            var texture = (Texture2D)Placeholder(typeof(Texture2D), name);
            var frames = new Sprite[count];
            for (int i = 0; i < count; i++) frames[i] = new Sprite { m_name = name + "_" + i, m_texture = texture };
            return frames;
        }

        static JToken ReadJson(string file) {
            return JToken.Parse(File.ReadAllText(file));
        }

        static bool IsPrefab(JToken json) {
            return json is JObject o && (o["components"] != null || o["children"] != null);
        }

        /// <summary>A scene object tree from a prefab-form JSON file, awoken and enabled like a loaded scene.</summary>
        internal static GameObject LoadSceneObject(string file) {
            var go = BuildPrefab(ReadJson(file), Path.GetFileNameWithoutExtension(file), false);
            Engine.Roots.Add(go);
            Engine.Sync(go);
            return go;
        }

        /// <summary>Builds the whole tree first, then sets the fields, so references can point anywhere in it.</summary>
        static GameObject BuildPrefab(JToken json, string name, bool asset) {
            var fields = new List<Tuple<Component, JToken, bool?>>();
            var root = Create((JObject)json, null, name, asset, fields);
            foreach (var entry in fields) {
                if (entry.Item2 != null) Populate(entry.Item2, entry.Item1, root);
                if (entry.Item3 == false && entry.Item1 is Behaviour b) b.m_enabled = false;
            }
            return root;
        }

        static GameObject Create(JObject node, Transform parent, string name, bool asset, List<Tuple<Component, JToken, bool?>> fields) {
            var go = new GameObject((string)node["name"] ?? name ?? "GameObject", asset) {
                tag = (string)node["tag"] ?? "Untagged",
                m_activeSelf = (bool?)node["active"] ?? true
            };
            if (parent != null) {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            foreach (var entry in node["components"] ?? new JArray()) {
                string typeName = (string)entry["type"];
                var type = FindType(typeName);
                if (type == null || !typeof(Component).IsAssignableFrom(type)) {
                    Console.WriteLine("[Warning] Prefab '" + go.m_name + "': unknown component type '" + typeName + "'");
                    continue;
                }
                fields.Add(Tuple.Create(Engine.AddComponent(go, type), entry["fields"], (bool?)entry["enabled"]));
            }
            foreach (var child in node["children"] ?? new JArray()) Create((JObject)child, go.m_transform, null, asset, fields);
            return go;
        }

        static void Populate(JToken json, object target, GameObject refRoot) {
            var saved = s_refRoot;
            s_refRoot = refRoot;
            try {
                using (var reader = json.CreateReader()) s_serializer.Populate(reader, target);
            } catch (Exception e) {
                Engine.Report(new InvalidDataException("Cannot set the fields of " + target.GetType().FullName + ": " + e.Message, e));
            } finally {
                s_refRoot = saved;
            }
        }

        /// <summary>By full name in the loaded assemblies; the game's assembly ("Game") and the entry's references are loaded if needed.</summary>
        internal static Type FindType(string name) {
            Type type;
            if (name == null) return null;
            if (s_types.TryGetValue(name, out type)) return type;
            type = Type.GetType(name) ?? Scan(name);
            if (type == null) {
                var names = new List<string> { "Game" };
                var entry = Assembly.GetEntryAssembly();
                if (entry != null) names.AddRange(entry.GetReferencedAssemblies().Select(a => a.Name));
                foreach (var assembly in names) {
                    try { Assembly.Load(assembly); } catch (Exception) { }
                }
                type = Scan(name);
            }
            if (type != null) s_types[name] = type;
            return type;
        }

        static Type Scan(string name) {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                var type = assembly.GetType(name);
                if (type != null) return type;
            }
            return null;
        }

        /// <summary>Stand-in types expose their public settable properties; other types their fields but [NonSerialized] ones (auto-properties by name).</summary>
        sealed class FieldResolver : DefaultContractResolver {
            protected override JsonContract CreateContract(Type type) {
                return typeof(Object).IsAssignableFrom(type) ? CreateObjectContract(type) : base.CreateContract(type);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type type) {
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) {
                    if (t.Assembly == typeof(Object).Assembly) {
                        foreach (var p in t.GetProperties(declared)) {
                            if (p.SetMethod != null && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0 && names.Add(p.Name)) members.Add(p);
                        }
                    } else {
                        foreach (var f in t.GetFields(declared | BindingFlags.NonPublic)) {
                            if (!f.IsDefined(typeof(NonSerializedAttribute), false) && names.Add(MemberName(f))) members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
                var property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = MemberName(member);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }

            static string MemberName(MemberInfo member) {
                string name = member.Name;
                int end = name.IndexOf(">k__BackingField", StringComparison.Ordinal);
                return name.StartsWith("<") && end > 0 ? name.Substring(1, end - 1) : name;
            }
        }

        /// <summary>A string is a Resources path; {"ref": "Child/Path"} is the object (or component of the field's type) at that path in the prefab.</summary>
        sealed class ObjectConverter : JsonConverter {
            public override bool CanConvert(Type type) {
                return typeof(Object).IsAssignableFrom(type);
            }

            public override bool CanWrite {
                get { return false; }
            }

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.String) return Load(ResourcesPath, (string)token, type);
                string path = token is JObject o ? (string)o["ref"] : null;
                if (path == null || s_refRoot == null) return null;
                var target = path == "" || path == "." ? s_refRoot.m_transform : s_refRoot.m_transform.Find(path);
                if (target == null) return null;
                return type == typeof(GameObject) ? target.m_gameObject : (object)Engine.Find(target.m_gameObject, type);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
                throw new NotSupportedException();
            }
        }

        /// <summary>Vector2, Vector3 and Color from [x, y(, z)] / [r, g, b(, a)] or from {"x":..}/{"r":..}; missing parts are 0 (alpha 1).</summary>
        sealed class ValueConverter : JsonConverter {
            public override bool CanConvert(Type type) {
                return type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color);
            }

            public override bool CanWrite {
                get { return false; }
            }

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) {
                var token = JToken.Load(reader);
                var keys = type == typeof(Color) ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z" };
                var v = new float[4];
                for (int i = 0; i < keys.Length; i++) {
                    var part = token is JArray array ? (i < array.Count ? array[i] : null) : token[keys[i]];
                    v[i] = part == null ? (i == 3 ? 1f : 0f) : (float)part;
                }
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                return new Color(v[0], v[1], v[2], v[3]);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
                throw new NotSupportedException();
            }
        }
    }
}
