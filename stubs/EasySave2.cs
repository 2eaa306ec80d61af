// Plain stand-in for Easy Save 2 (ES2): tagged values in a plain text file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>The file behind an ES2 path: persistentDataPath joined with the part before '?'
/// (the query, e.g. encryption settings, is ignored). One line per tag: tag=type:value.</summary>
public static class ES2
{
    public static bool Exists(string path)
    {
        return File.Exists(FilePath(path));
    }

    internal static string FilePath(string pathWithParams)
    {
        string name = pathWithParams ?? "";
        int q = name.IndexOf('?');
        if (q >= 0) name = name.Substring(0, q);
        return Path.Combine(UnityEngine.Application.persistentDataPath ?? "", name);
    }
}

public class ES2Reader : IDisposable
{
    // tag -> (type name, value text)
    private readonly Dictionary<string, KeyValuePair<string, string>> _tags = new Dictionary<string, KeyValuePair<string, string>>();

    /// <summary>Reads the whole file now; a missing file reads as empty.</summary>
    public static ES2Reader Create(string pathWithParams)
    {
        var reader = new ES2Reader();
        string file = ES2.FilePath(pathWithParams);
        if (!File.Exists(file)) return reader;
        foreach (string line in File.ReadAllLines(file))
        {
            int eq = line.IndexOf('=');
            if (eq <= 0) continue;
            string rest = line.Substring(eq + 1);
            int colon = rest.IndexOf(':');
            if (colon < 0) continue;
            reader._tags[line.Substring(0, eq)] =
                new KeyValuePair<string, string>(rest.Substring(0, colon), rest.Substring(colon + 1));
        }
        return reader;
    }

    public bool TagExists(string tag)
    {
        return _tags.ContainsKey(tag);
    }

    public T Read<T>(string tag)
    {
        KeyValuePair<string, string> entry;
        if (!_tags.TryGetValue(tag, out entry))
            throw new KeyNotFoundException("ES2: no tag '" + tag + "'");
        if (entry.Key != typeof(T).Name)
            throw new InvalidCastException("ES2: tag '" + tag + "' holds " + entry.Key + ", not " + typeof(T).Name);
        return (T)Convert.ChangeType(entry.Value, typeof(T), CultureInfo.InvariantCulture);
    }

    public void Dispose()
    {
    }
}

public class ES2Writer : IDisposable
{
    private readonly string _file;
    private readonly List<string> _order = new List<string>();
    private readonly Dictionary<string, string> _lines = new Dictionary<string, string>();

    private ES2Writer(string file)
    {
        _file = file;
    }

    /// <summary>Starts from an empty set of tags; nothing is written until Save.</summary>
    public static ES2Writer Create(string pathWithParams)
    {
        return new ES2Writer(ES2.FilePath(pathWithParams));
    }

    /// <summary>Supports the values the game saves: bool and int (any IConvertible value that round-trips).</summary>
    public void Write<T>(T value, string tag)
    {
        string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        if (!_lines.ContainsKey(tag)) _order.Add(tag);
        _lines[tag] = tag + "=" + typeof(T).Name + ":" + text;
    }

    /// <summary>Writes the whole file, replacing what was there.</summary>
    public void Save()
    {
        string dir = Path.GetDirectoryName(_file);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        var all = new List<string>();
        foreach (string tag in _order) all.Add(_lines[tag]);
        File.WriteAllLines(_file, all);
    }

    public void Dispose()
    {
    }
}
