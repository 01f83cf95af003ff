// Stand-in for Unity's AssetBundle (engine not available here): a bundle is a folder, an asset is a file in it, a .prefab is a text list of nodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        readonly string m_dir;
        readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();

        AssetBundle(string dir)
        {
            m_dir = dir;
            name = Path.GetFileName(dir);
        }

        // The path names a folder; null (and an error) when it does not exist.
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(Path.GetFullPath(path).TrimEnd('/', '\\'));
        }

        public Object LoadAsset(string name) { return Load(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }

        Object Load(string name, Type type)
        {
            string file = Find(name, type);
            return file != null ? Main(file) : null;
        }

        // An image gives its texture and a sprite over all of it. A name that matches a sub-folder instead gives
        // everything in it (a folder of images stands for an atlas of sprites).
        public Object[] LoadAssetWithSubAssets(string name)
        {
            string file = Find(name, typeof(Object));
            if (file != null)
            {
                return Collect(new string[] { file });
            }
            string n = Norm(name);
            foreach (string dir in Directory.GetDirectories(m_dir, "*", SearchOption.AllDirectories))
            {
                string rel = Rel(dir).ToLowerInvariant();
                if (Tail(n, rel) || Tail(StripExt(n), rel))
                {
                    List<string> files = new List<string>();
                    foreach (string f in Files())
                    {
                        if (f.ToLowerInvariant().StartsWith(rel + "/", StringComparison.Ordinal))
                        {
                            files.Add(f);
                        }
                    }
                    return Collect(files);
                }
            }
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_cache.Values)
                {
                    DestroyImmediate(o, true);
                }
            }
            m_cache.Clear();
            DestroyImmediate(this);
        }

        List<string> Files()
        {
            List<string> files = new List<string>();
            if (Directory.Exists(m_dir))
            {
                foreach (string f in Directory.GetFiles(m_dir, "*", SearchOption.AllDirectories))
                {
                    files.Add(Rel(f));
                }
            }
            files.Sort(StringComparer.Ordinal);
            return files;
        }

        string Rel(string full) { return full.Substring(m_dir.Length + 1).Replace('\\', '/'); }

        static string Norm(string name) { return (name ?? "").Replace('\\', '/').Trim().ToLowerInvariant(); }

        static string StripExt(string p)
        {
            int dot = p.LastIndexOf('.');
            return dot > p.LastIndexOf('/') + 1 ? p.Substring(0, dot) : p;
        }

        // b is a at a path boundary: the whole of a, or its last path parts.
        static bool Tail(string a, string b) { return a == b || a.EndsWith("/" + b, StringComparison.Ordinal); }

        static string Ext(string file) { return Path.GetExtension(file).ToLowerInvariant(); }

        static string NameOf(string file) { return Path.GetFileNameWithoutExtension(file); }

        // Case-insensitive; the name may carry or drop the extension, and may be a longer path ending in the file's path.
        string Find(string name, Type type)
        {
            if (name == null)
            {
                return null;
            }
            string n = Norm(name);
            string found = null;
            int best = 0;
            foreach (string f in Files())
            {
                string r = f.ToLowerInvariant();
                int score = Tail(n, r) ? 3 : Tail(StripExt(n), r) ? 2 : (Tail(n, StripExt(r)) || Tail(StripExt(n), StripExt(r))) ? 1 : 0;
                if (score > best && type.IsAssignableFrom(Kind(f)))
                {
                    best = score;
                    found = f;
                }
            }
            return found;
        }

        // What a file gives by its extension; any other file is a TextAsset.
        static Type Kind(string file)
        {
            switch (Ext(file))
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".bmp": case ".gif": case ".psd":
                    return typeof(Texture2D);
                case ".prefab":
                    return typeof(GameObject);
                case ".mat":
                    return typeof(Material);
                case ".shader":
                    return typeof(Shader);
                case ".anim":
                    return typeof(AnimationClip);
                case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff":
                    return typeof(AudioClip);
            }
            return typeof(TextAsset);
        }

        Object[] Collect(IEnumerable<string> files)
        {
            List<Object> list = new List<Object>();
            foreach (string f in files)
            {
                list.Add(Main(f));
                if (Kind(f) == typeof(Texture2D))
                {
                    list.Add(SpriteOf(f));
                }
            }
            return list.ToArray();
        }

        Sprite SpriteOf(string file)
        {
            Object o;
            string key = file + "|Sprite";
            if (!m_cache.TryGetValue(key, out o) || o == null)
            {
                Texture2D t = (Texture2D)Main(file);
                // A real bundle holds its sprites as imported. Here each image instead gives one
                // sprite over the whole texture, with the pivot at the centre and 100 pixels per
                // unit, so a 64x32 image gives the rect 0,0,64,32.
                Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
                s.name = NameOf(file);
                m_cache[key] = o = s;
            }
            return (Sprite)o;
        }

        // Loaded once per file; later loads give the same object.
        Object Main(string file)
        {
            Object o;
            Type kind = Kind(file);
            if (m_cache.TryGetValue(file, out o) && o != null)
            {
                return o;
            }
            string path = Path.Combine(m_dir, file);
            if (kind == typeof(TextAsset))
            {
                o = new TextAsset(File.ReadAllBytes(path));
            }
            else if (kind == typeof(Texture2D))
            {
                Texture2D t = new Texture2D(1, 1);
                t.LoadImage(File.ReadAllBytes(path));   // undecodable art stays a blank 1x1 placeholder
                o = t;
            }
            else if (kind == typeof(GameObject))
            {
                o = BuildPrefab(path, NameOf(file));
            }
            else if (kind == typeof(Material))
            {
                // The .mat file's contents are never read. Every material comes out as a new
                // material on the shader named Standard, with no texture or floats set, unlike
                // Unity, which loads the saved material.
                o = new Material(Shader.Find("Standard"));
            }
            else
            {
                // Shader, AnimationClip and AudioClip files give an empty instance made through
                // its parameterless constructor, and the file's bytes are not read. Unity instead
                // loads the stored asset.
                o = (Object)Activator.CreateInstance(kind, true);
            }
            o.name = NameOf(file);
            m_cache[file] = o;
            return o;
        }

        // One node a line: "<path> [Component ...] [Component.member=value ...] [tag=..] [layer=..] [active=false]".
        // The path is relative to the root ("." is the root itself); missing parents are made on the way; a child of
        // a node with a RectTransform gets one too; blank lines and lines starting with '#' are skipped. A member that
        // takes a component is given the path of a node above it in the file (Canvas.worldCamera=UICamera).
        static GameObject BuildPrefab(string path, string name)
        {
            GameObject root = new GameObject(name, false, true);
            Dictionary<string, GameObject> nodes = new Dictionary<string, GameObject>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                GameObject go = Node(root, nodes, parts[0].Trim('/'));
                for (int i = 1; i < parts.Length; i++)
                {
                    Apply(go, parts[i], path, nodes);
                }
            }
            return root;
        }

        static GameObject Node(GameObject root, Dictionary<string, GameObject> nodes, string path)
        {
            if (path.StartsWith("./", StringComparison.Ordinal))
            {
                path = path.Substring(2);
            }
            if (path == "." || path.Length == 0)
            {
                return root;
            }
            GameObject go;
            if (nodes.TryGetValue(path, out go))
            {
                return go;
            }
            int cut = path.LastIndexOf('/');
            GameObject parent = cut < 0 ? root : Node(root, nodes, path.Substring(0, cut));
            go = new GameObject(path.Substring(cut + 1), parent.transform is RectTransform, false);
            go.transform.SetParent(parent.transform, false);
            nodes[path] = go;
            return go;
        }

        static void Apply(GameObject go, string token, string file, Dictionary<string, GameObject> nodes)
        {
            int eq = token.IndexOf('=');
            if (eq < 0)
            {
                Type t = ComponentType(token);
                if (t == null)
                {
                    Debug.LogWarning("Prefab " + file + ": unknown component " + token);
                }
                else if (go.GetComponent(t) == null || go.GetComponent(t).GetType() != t)
                {
                    go.AddComponent(t);
                }
                return;
            }
            string key = token.Substring(0, eq), value = token.Substring(eq + 1);
            int dot = key.LastIndexOf('.');
            if (dot < 0)
            {
                switch (key)
                {
                    case "tag": go.tag = value; return;
                    case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); return;
                    case "active": go.SetActive(bool.Parse(value)); return;
                }
                Debug.LogWarning("Prefab " + file + ": unknown setting " + token);
                return;
            }
            Type ct = ComponentType(key.Substring(0, dot));
            if (ct == null)
            {
                Debug.LogWarning("Prefab " + file + ": unknown component in " + token);
                return;
            }
            Component c = go.GetComponent(ct) ?? go.AddComponent(ct);
            string member = key.Substring(dot + 1);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = ct.GetProperty(member, flags);
            if (p != null && p.CanWrite)
            {
                p.SetValue(c, ParseValue(value, p.PropertyType, nodes));
                return;
            }
            FieldInfo f = ct.GetField(member, flags);
            if (f == null)
            {
                Debug.LogWarning("Prefab " + file + ": " + ct.Name + " has no member " + member);
                return;
            }
            f.SetValue(c, ParseValue(value, f.FieldType, nodes));
        }

        // Numbers, bools, strings, enums, vectors/colors written as comma-separated numbers, and a node's component.
        static object ParseValue(string s, Type t, Dictionary<string, GameObject> nodes)
        {
            if (typeof(Component).IsAssignableFrom(t))
            {
                return nodes[s].GetComponent(t);
            }
            if (t == typeof(string))
            {
                return s;
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, s, true);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color))
            {
                string[] p = s.Split(',');
                float[] v = new float[4];
                for (int i = 0; i < p.Length && i < 4; i++)
                {
                    v[i] = float.Parse(p[i], CultureInfo.InvariantCulture);
                }
                if (t == typeof(Vector2))
                {
                    return new Vector2(v[0], v[1]);
                }
                if (t == typeof(Vector3))
                {
                    return new Vector3(v[0], v[1], v[2]);
                }
                if (t == typeof(Color))
                {
                    return new Color(v[0], v[1], v[2], p.Length > 3 ? v[3] : 1f);
                }
                return new Vector4(v[0], v[1], v[2], v[3]);
            }
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        // A component type by full or simple name over the loaded assemblies (a full-name match wins).
        static Type ComponentType(string name)
        {
            lock (s_types)
            {
                Type found;
                if (s_types.TryGetValue(name, out found))
                {
                    return found;
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
                        {
                            continue;
                        }
                        if (t.FullName == name)
                        {
                            s_types[name] = t;
                            return t;
                        }
                        if (found == null && t.Name == name)
                        {
                            found = t;
                        }
                    }
                }
                if (found != null)
                {
                    s_types[name] = found;
                }
                return found;
            }
        }
    }
}
