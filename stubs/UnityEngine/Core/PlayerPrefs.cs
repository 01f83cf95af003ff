// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): string store written to a JSON file under the persistent data path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string s_loadedFrom;

        // Loaded again when the persistent data path changes.
        static Dictionary<string, string> Values
        {
            get
            {
                string file = FilePath;
                if (s_values == null || s_loadedFrom != file)
                {
                    s_loadedFrom = file;
                    s_values = new Dictionary<string, string>();
                    if (file != null && File.Exists(file))
                    {
                        try
                        {
                            s_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? s_values;
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message);
                        }
                    }
                }
                return s_values;
            }
        }

        static string FilePath
        {
            get { return string.IsNullOrEmpty(EngineHost.PersistentDataPath) ? null : Path.Combine(EngineHost.PersistentDataPath, "playerprefs.json"); }
        }

        internal static void Forget() { s_values = null; }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            // The whole store is rewritten to disk on every SetString. Unity keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            string file = FilePath;
            if (file != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(Values));
            }
        }
    }
}
