// Stand-in for the Unity engine (UnityEngine): Resources, the assets loaded by path: objects that the
// host registers (prefabs), else JSON assets in <program folder>/Resources/<path>.json, else null.
// Not the real engine.
//
// A JSON asset is an object whose "m_Script" key names the class (a ScriptableObject); its other keys
// fill the fields the engine would serialize (public ones and [SerializeField] private ones). A field
// of an engine-object type is given as a resource path string (loaded the same way; null if missing)
// or as an inline JSON object with its own "m_Script".
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> scriptTypes = new Dictionary<string, Type>();
        private static JsonSerializer serializer;

        /// <summary>Host: registers an asset (a prefab, a sprite...) under a resource path.</summary>
        public static void Register(string path, Object asset)
        {
            registered[Normalize(path)] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
                return null;
            path = Normalize(path);
            Object asset;
            if (!registered.TryGetValue(path, out asset) || asset == null)
            {
                if (!loaded.TryGetValue(path, out asset) || asset == null)
                    asset = LoadJson(path);
            }
            return OfType(asset, systemTypeInstance);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // No assets are freed here: the operation is returned already complete, while Unity
            // unloads the unused assets in the background and finishes later.
            AsyncOperation op = new AsyncOperation();
            op.progress = 1f;
            return op;
        }

        /// <summary>
        /// The body is empty, so nothing is released, while Unity frees the memory that the given
        /// asset holds.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void ResetState()
        {
            registered.Clear();
            loaded.Clear();
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim().Trim('/');
        }

        private static Object OfType(Object asset, Type type)
        {
            if (asset == null)
                return null;
            if (type == null || type.IsInstanceOfType(asset))
                return asset;
            GameObject go = asset as GameObject;
            if (go == null && asset is Component)
                go = ((Component)asset).gameObject;
            if (go == null)
                return null;
            if (type == typeof(GameObject))
                return go;
            if (typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type);
            return null;
        }

        private static Object LoadJson(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            JObject json;
            try
            {
                json = JObject.Parse(File.ReadAllText(file));
            }
            catch (JsonException e)
            {
                throw new InvalidDataException("Resources: " + file + " is not a JSON object: " + e.Message, e);
            }
            string fallbackName = path.Substring(path.LastIndexOf('/') + 1);
            return FromJson(json, null, fallbackName, path);
        }

        /// <summary>Makes the object that the JSON describes; cachePath (if any) caches it before its
        /// fields are filled, so assets that point at each other work.</summary>
        internal static Object FromJson(JObject json, Type expected, string fallbackName, string cachePath)
        {
            string script = (string)json["m_Script"];
            Type type = script != null ? FindScript(script) : expected;
            if (type == null || type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                Debug.LogError("Resources: no class " + (script ?? "(m_Script missing)") + " for asset " + (cachePath ?? fallbackName));
                return null;
            }
            Object asset = typeof(ScriptableObject).IsAssignableFrom(type)
                ? ScriptableObject.CreateInstance(type)
                : (Object)Activator.CreateInstance(type, true);
            asset.name = (string)json["m_Name"] ?? fallbackName;
            if (cachePath != null)
                loaded[cachePath] = asset;
            try
            {
                using (JsonReader reader = json.CreateReader())
                    Serializer.Populate(reader, asset);
            }
            catch (Exception e)
            {
                if (cachePath != null)
                    loaded.Remove(cachePath);
                throw new InvalidDataException("Resources: cannot read asset " + (cachePath ?? fallbackName) + ": " + e.Message, e);
            }
            return asset;
        }

        private static JsonSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    JsonSerializerSettings settings = new JsonSerializerSettings();
                    settings.ContractResolver = new FieldResolver();
                    settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
                    settings.MissingMemberHandling = MissingMemberHandling.Ignore;
                    settings.Converters.Add(new AssetReferenceConverter());
                    serializer = JsonSerializer.Create(settings);
                }
                return serializer;
            }
        }

        private static Type FindScript(string script)
        {
            Type found;
            if (scriptTypes.TryGetValue(script, out found))
                return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == script || t.FullName == script) && typeof(Object).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            if (found != null)
                scriptTypes[script] = found;
            return found;
        }

        /// <summary>Fills the fields the engine serializes, private [SerializeField] ones included, and no
        /// properties.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (Cloner.IsSerializedField(f) && names.Add(f.Name))
                            members.Add(f);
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

        /// <summary>An engine-object field: a resource path string, or an inline object with "m_Script".</summary>
        private sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer s)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.String)
                {
                    string path = (string)token;
                    return path.Length == 0 ? null : Load(path, objectType);
                }
                JObject inline = token as JObject;
                if (inline != null)
                    return OfType(FromJson(inline, objectType, string.Empty, null), objectType);
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s)
            {
                throw new NotSupportedException();
            }
        }
    }
}
