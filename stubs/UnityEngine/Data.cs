// Stand-in for the Unity engine's PlayerPrefs (kept in PlayerPrefs.txt under
// Application.persistentDataPath, one "type<TAB>key<TAB>value" line a key), JsonUtility (public and
// [SerializeField] fields, [Serializable] classes, lists and arrays) and WWW (http, https and
// file:// fetched for real).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, (string type, string value)> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, (string type, string value)> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, (string, string)>();
                if (File.Exists(FilePath))
                    foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                        prefs[parts[1]] = (parts[0], parts[2]);
                return prefs;
            }
        }

        static void Set(string key, string type, string value)
        {
            Prefs[key] = (type, value);
            // Every change, and DeleteKey too, writes the whole file at once. Unity keeps changes
            // in memory and writes them on Save or when the application quits.
            Save();
        }

        static string Get(string key, string type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => Set(key, "string", value);
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
        public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Value.type + "\t" + p.Key + "\t" + p.Value.value));

        /// <summary>For the host's listing.</summary>
        public static IEnumerable<string> Lines => Prefs.Select(p => p.Key + " = " + p.Value.value);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            var obj = Activator.CreateInstance<T>();
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Text that is not valid JSON throws System.Text.Json's JsonException here, whereas
            // Unity's JsonUtility throws ArgumentException. Only a root that is not an object gets
            // the ArgumentException below.
            using var doc = JsonDocument.Parse(json);
            Fill(objectToOverwrite, doc.RootElement);
        }

        static void Fill(object target, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: an object is expected");
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && e.TryGetProperty(f.Name, out var v))
                    f.SetValue(target, Read(v, f.FieldType));
        }

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.Null ? null : e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsPrimitive || type.IsEnum) return Convert.ChangeType(e.GetDouble(), type.IsEnum ? typeof(int) : type, CultureInfo.InvariantCulture);
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var items = e.EnumerateArray().Select(x => Read(x, element)).ToList();
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var i in items) list.Add(i);
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(element, items.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            var obj = Activator.CreateInstance(type);
            Fill(obj, e);
            return obj;
        }
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone => task.IsCompleted;

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    bytes = url.StartsWith("file://") ? File.ReadAllBytes(url.Substring(7)) : await http.GetByteArrayAsync(url);
                }
                catch (Exception e) { error = e.Message; }
            });
        }

        /// <summary>A coroutine that yields this resumes once the download ends; the frame waits for it.</summary>
        internal bool Wait()
        {
            task.Wait();
            return true;
        }
    }
}
