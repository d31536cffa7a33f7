// Replacement for Easy Save 2, written from this game's calls: values saved, loaded, checked and
// deleted by key, one JSON file per key in the save folder (Application.persistentDataPath/ES2).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// The whole identifier, including any ?tag= part, is escaped into one file name, so each tag
    /// gets its own file, unlike Easy Save 2, which keeps tagged values together in one file.
    /// </summary>
    static string PathOf(string key)
    {
        string dir = Path.Combine(Application.persistentDataPath, "ES2");
        return Path.Combine(dir, Uri.EscapeDataString(key) + ".json");
    }

    static void Write<T>(T value, string key)
    {
        string path = PathOf(key);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonSerializer.Serialize(value, options));
    }

    static T Read<T>(string key)
    {
        string path = PathOf(key);
        if (!File.Exists(path))
            throw new Exception("Easy Save 2: the key \"" + key + "\" does not exist");
        return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
    }

    public static void Save<T>(T param, string identifier) { Write(param, identifier); }

    public static void Save<T>(T[] param, string identifier) { Write(param, identifier); }

    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string identifier) { Write(param, identifier); }

    public static T Load<T>(string identifier) { return Read<T>(identifier); }

    public static T[] LoadArray<T>(string identifier) { return Read<T[]>(identifier); }

    public static List<T> LoadList<T>(string identifier) { return Read<List<T>>(identifier); }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) { return Read<Dictionary<TKey, TValue>>(identifier); }

    public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }

    public static void Delete(string identifier)
    {
        string path = PathOf(identifier);
        if (File.Exists(path))
            File.Delete(path);
    }
}
