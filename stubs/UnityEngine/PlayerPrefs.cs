// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in one JSON file,
// <Application.persistentDataPath>/PlayerPrefs.json, written on every change. Not the real engine.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>The values, read from the file on first use (again when the folder changes).</summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        JObject root = JObject.Parse(File.ReadAllText(path));
                        foreach (KeyValuePair<string, JToken> pair in root)
                        {
                            JObject entry = pair.Value as JObject;
                            if (entry == null)
                                continue;
                            if (entry["int"] != null)
                                values[pair.Key] = (int)entry["int"];
                            else if (entry["string"] != null)
                                values[pair.Key] = (string)entry["string"];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each Set writes the whole file at once here, while Unity keeps changes in memory and
            // writes them to disk only on Save or when the application quits.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>Writes the file (done on every change already).</summary>
        public static void Save()
        {
            JObject root = new JObject();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "int" : "string";
                root[pair.Key] = new JObject(new JProperty(kind, pair.Value));
            }
            string path = loadedFrom;
            string temp = path + ".tmp";
            File.WriteAllText(temp, root.ToString());
            File.Move(temp, path, true);
        }

        /// <summary>Forgets the values; the next use reads the file again.</summary>
        internal static void DropCache()
        {
            values = null;
            loadedFrom = null;
        }
    }
}
