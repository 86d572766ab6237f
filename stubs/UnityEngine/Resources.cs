// Stand-in for Unity's Resources folder and assets: Resources.Load reads Resources/<path>.* next to the program
// (.prefab: a GameObject template in the plain-text prefab format; .txt/.xml/.json/.bytes: a TextAsset;
// .png: a Texture2D; .wav/.ogg/.mp3: an AudioClip), and Instantiate clones templates and scene objects.
// In a prefab, a Unity-object field takes a Resources path, or "./a/b" for the object at a/b in the same prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return data; } }

        /// <summary>The text as UTF-8, without a byte-order mark.</summary>
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the size is kept; Unity's Texture2D also holds pixel data, which this stub never
        /// stores or reads.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from a PNG header.</summary>
        internal static Texture2D FromPng(byte[] png)
        {
            if (png.Length < 24) return new Texture2D(1, 1);
            int w = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            int h = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            return new Texture2D(w, h);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly string[] extensions = { ".prefab", ".txt", ".xml", ".json", ".bytes", ".png", ".wav", ".ogg", ".mp3" };

        /// <summary>The Resources folder: beside the program, unless the host names another.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object cached) && cached) return cached;
            foreach (string ext in extensions)
            {
                string file = Path.Combine(root, path + ext);
                if (!File.Exists(file)) continue;
                Object asset = Read(file, ext);
                asset.name = Path.GetFileNameWithoutExtension(path);
                loaded[path] = asset;
                return asset;
            }
            return null;
        }

        /// <summary>
        /// Only the first file in extension order is tried, so if it is not a T the result is null
        /// even when another file at the same path is one; Unity's Load&lt;T&gt; looks for an asset
        /// of type T at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        private static Object Read(string file, string ext)
        {
            byte[] data = File.ReadAllBytes(file);
            switch (ext)
            {
                case ".prefab": return Prefabs.Parse(Encoding.UTF8.GetString(data), file);
                case ".png": return Texture2D.FromPng(data);
                case ".wav":
                case ".ogg":
                case ".mp3": return new AudioClip();
                default: return new TextAsset(data);
            }
        }

        /// <summary>Drops the asset from memory; the next Load reads it again.</summary>
        public static void UnloadAsset(Object asset)
        {
            foreach (var pair in loaded.Where(p => ReferenceEquals(p.Value, asset)).ToList()) loaded.Remove(pair.Key);
        }

        /// <summary>
        /// Frees nothing and returns an operation that is already done; Unity unloads the assets
        /// that are no longer referenced, in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
    }

    /// <summary>Plain-text prefabs and cloning.</summary>
    internal static class Prefabs
    {
        internal static bool building;
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly Regex fieldPattern = new Regex(@"(\w+)=(.*?)(?=,\s*\w+=|$)");

        /// <summary>
        /// One object a line, two spaces of indent per level: "Name: Component(field=value, ...), tag=T, layer=L, active=false".
        /// </summary>
        internal static GameObject Parse(string text, string file)
        {
            List<GameObject> stack = new List<GameObject>();
            GameObject root = null;
            List<Action> fieldSetters = new List<Action>();
            building = true;
            try
            {
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                    int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                    string line = raw.Trim();
                    int colon = line.IndexOf(": ", StringComparison.Ordinal);
                    string name = colon < 0 ? line.TrimEnd(':') : line.Substring(0, colon);
                    GameObject go = new GameObject(name);
                    if (depth == 0) root = go;
                    else go.transform.parent = stack[depth - 1].transform;
                    if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    if (colon >= 0) AddParts(go, line.Substring(colon + 2), file, fieldSetters);
                }
            }
            finally
            {
                building = false;
            }
            foreach (Action set in fieldSetters) set();
            return root;
        }

        private static void AddParts(GameObject go, string parts, string file, List<Action> fieldSetters)
        {
            foreach (string part in SplitTopLevel(parts))
            {
                int eq = part.IndexOf('='), paren = part.IndexOf('(');
                if (eq > 0 && (paren < 0 || eq < paren))
                {
                    string key = part.Substring(0, eq).Trim(), value = part.Substring(eq + 1).Trim();
                    if (key == "tag") go.tag = value;
                    else if (key == "layer") go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value);
                    else if (key == "active") go.SetActive(bool.Parse(value));
                    else throw new FormatException(file + ": unknown object value " + key);
                    continue;
                }
                string typeName = paren < 0 ? part.Trim() : part.Substring(0, paren).Trim();
                Component c = go.AddComponent(FindType(typeName, file));
                if (paren < 0) continue;
                string args = part.Substring(paren + 1, part.LastIndexOf(')') - paren - 1);
                foreach (Match m in fieldPattern.Matches(args))
                {
                    string field = m.Groups[1].Value, value = m.Groups[2].Value.Trim();
                    fieldSetters.Add(() => SetMember(c, field, value, go.transform.root.gameObject, file));
                }
            }
        }

        private static IEnumerable<string> SplitTopLevel(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (s[i] == ',' && depth == 0)
                {
                    yield return s.Substring(start, i - start).Trim();
                    start = i + 1;
                }
            }
            if (s.Substring(start).Trim().Length > 0) yield return s.Substring(start).Trim();
        }

        private static Type FindType(string name, string file)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            List<Type> found = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(x => typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && (x.Name == name || x.FullName == name))
                .ToList();
            if (found.Count != 1) throw new FormatException(file + ": component " + name + (found.Count == 0 ? " not found" : " is ambiguous"));
            return types[name] = found[0];
        }

        private static void SetMember(Component c, string member, string value, GameObject root, string file)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType, root, file)); return; }
                PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, root, file)); return; }
            }
            throw new FormatException(file + ": " + c.GetType().Name + " has no member " + member);
        }

        private static object Convert(string value, Type type, GameObject root, string file)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type.IsPrimitive) return System.Convert.ChangeType(value, type, inv);
            float[] n = type.IsValueType ? value.Split(',').Select(v => float.Parse(v.Trim(), inv)).ToArray() : null;
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            if (typeof(Object).IsAssignableFrom(type) && value.StartsWith("./"))
            {
                Transform inPrefab = root.transform.Find(value.Substring(2));
                if (inPrefab == null) throw new FormatException(file + ": no object " + value + " in the prefab");
                return type == typeof(GameObject) ? (object)inPrefab.gameObject : inPrefab.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object asset = Resources.Load(value);
                if (asset == null) throw new FormatException(file + ": no resource " + value);
                if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
                return asset;
            }
            throw new FormatException(file + ": cannot set a " + type.Name);
        }

        /// <summary>Instantiate: a GameObject tree with its components and their serialized fields.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other Unity objects, such as materials; this stub
            // throws for anything but a GameObject or a Component.
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            if (copy.activeInHierarchy) AwakenTree(copy);
            if (original is Component oc) return map[oc];
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b && !b.enabled) ((Behaviour)copy).enabled = false;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void AwakenTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy) PlayerLoop.Awaken(c);
            foreach (Transform child in go.transform) if (child.gameObject.activeInHierarchy) AwakenTree(child.gameObject);
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields of plain, Unity-object and list types.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (TryCopy(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
            }
        }

        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null) return true;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && type.Namespace == "UnityEngine")) return true;
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    if (!TryCopy(src.GetValue(i), type.GetElementType(), map, out object e)) return false;
                    dst.SetValue(e, i);
                }
                copy = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    if (!TryCopy(item, type.GetGenericArguments()[0], map, out object e)) return false;
                    dst.Add(e);
                }
                copy = dst;
                return true;
            }
            // Other field types, such as a plain [Serializable] class, are not copied, so the
            // clone keeps the value its own constructor set; Unity copies such fields by value
            // into the clone.
            return false;
        }
    }
}
