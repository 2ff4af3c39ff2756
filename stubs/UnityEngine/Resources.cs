// Stand-in for UnityEngine.Resources: text assets and plain .prefab files (one component type name a line, optionally
// followed by a JSON object of that component's serialized values) from a folder; art is blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        // The Resources folder; by default the one next to the running program.
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static Resources() { Engine.ResetHooks += () => cache.Clear(); }

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            if (type == null || type == typeof(Object))
                type = File.Exists(FilePath(path, ".prefab")) ? typeof(GameObject) : TextFile(path) != null ? typeof(TextAsset) : typeof(GameObject);
            if (typeof(Component).IsAssignableFrom(type))
                return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            string key = type.FullName + "|" + path;
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            var asset = Create(path, type);
            if (asset != null) cache[key] = asset;
            return asset;
        }

        static string FilePath(string path, string ext) { return Path.Combine(folder, path + ext); }

        static string TextFile(string path)
        {
            foreach (var ext in textExtensions) if (File.Exists(FilePath(path, ext))) return FilePath(path, ext);
            return null;
        }

        static string AssetName(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        static Object Create(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                string file = TextFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = AssetName(path) };
            }
            if (type == typeof(GameObject)) return Prefab(path);
            // Other types come back as a fresh blank instance even when no file exists for the
            // path, unlike Unity, where Resources.Load gives null for a missing asset.
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = AssetName(path);
            return o;
        }

        static GameObject Prefab(string path)
        {
            var go = GameObject.CreateAsset(AssetName(path));
            string file = FilePath(path, ".prefab");
            // A path with no .prefab file still gives an empty GameObject here rather than null as
            // in Unity.
            if (!File.Exists(file)) return go;
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int brace = line.IndexOf('{');
                string name = brace < 0 ? line : line.Substring(0, brace).Trim();
                var t = FindComponentType(name);
                if (t == null) Debug.LogError("Resources: unknown component type '" + name + "' in " + file);
                else
                {
                    var c = go.AddComponent(t);
                    if (brace >= 0) JsonUtility.FromJsonOverwrite(line.Substring(brace), c);
                }
            }
            return go;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        static Type FindComponentType(string name)
        {
            if (typeCache.TryGetValue(name, out var found)) return found;
            try { Assembly.Load("Game"); } catch (Exception) { }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) return typeCache[name] = t;
            }
            return null;
        }
    }
}
