// Stand-in for Easy Save 2 (global class ES2), written from the project's callers: src/Export.cs
// saves tagged values with ES2.Save(value, "path?tag=name"). Only Save is called. The stand-in keeps
// a file's tagged values as one small JSON object (tag to value) at the path under
// Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ES2
{
    /// <summary>Saves value under the tag of identifier ("path?tag=name") in that file, keeping its other tags.</summary>
    public static void Save<T>(T param, string identifier)
    {
        string path = identifier;
        string tag = string.Empty;
        int q = identifier.IndexOf('?');
        if (q >= 0)
        {
            path = identifier.Substring(0, q);
            foreach (string part in identifier.Substring(q + 1).Split('&'))
                if (part.StartsWith("tag=")) tag = part.Substring(4);
        }
        if (!Path.IsPathRooted(path)) path = Path.Combine(UnityEngine.Application.persistentDataPath, path);

        JObject all = null;
        if (File.Exists(path))
        {
            try { all = JObject.Parse(File.ReadAllText(path)); }
            catch (JsonException) { all = null; }
        }
        if (all == null) all = new JObject();
        all[tag] = param == null ? JValue.CreateNull() : JToken.FromObject(param);

        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        File.WriteAllText(path, all.ToString(Formatting.Indented));
    }
}
