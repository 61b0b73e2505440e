// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): string prefs
// kept in a file of the data folder (Application.persistentDataPath), stored plain.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
        }

        static void Write(Dictionary<string, string> prefs)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            var prefs = Read();
            prefs.Remove(key);
            Write(prefs);
        }

        public static void DeleteAll() { Write(new Dictionary<string, string>()); }

        public static void Save() { Write(Read()); }
    }
}
