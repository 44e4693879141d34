// Small working replacement for the Easy Save 2 plug-in: one value per tag, kept as a "tag=value" line in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ES2
{
    public static void Save<T>(T data, string identifier)
    {
        string[] parts = identifier.Split(new[] { "?tag=" }, 2, System.StringSplitOptions.None);
        string path = Path.Combine(Application.persistentDataPath, parts[0]);
        List<string> lines = new List<string>();
        if (File.Exists(path))
        {
            lines.AddRange(File.ReadAllLines(path));
        }
        lines.RemoveAll(line => line.StartsWith(parts[1] + "="));
        lines.Add(parts[1] + "=" + data);
        File.WriteAllLines(path, lines);
    }
}
