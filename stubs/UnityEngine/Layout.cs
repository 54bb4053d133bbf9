// Stand-in for the Unity engine: the prefab form. The engine's prefab files are not read; a prefab ships as a plain-text
// layout "<name>.layout" (UTF-8) where Resources or an AssetBundle looks for it, and is built into an asset object tree.
//
//   # a comment line; indentation is 2 spaces a level
//   Root pos=(0,0,0)                    an object: its name (bare or "quoted"), then inactive, pos=, rot= (euler), scale=, layer=
//     +PrefabTag textList=[@Label0]     a component of the object above (class name), then field=value pairs (fields or
//     Label0                            properties, public or private, of the class or its bases); then the child objects
//       +UILabel text="12"
//
// Values: numbers, true/false, "text" (for an asset field: its Resources path), a bare word (an enum member; A|B for flags),
// (x,y[,z[,w]]) for Vector2/3/4, Color, Rect and Quaternion, null, [v, v] for an array or List<T>, {field=v, field=v} for a
// new object of the field's type (a serializable class, a Mesh: fields or properties in the order given), and @path for an object of this layout by its names from the
// root ('/'-separated, @. the root): the GameObject, its Transform or its first component of the field's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class Layout
    {
        public const string Extension = ".layout";

        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>The prefab the layout file describes, as an asset (outside the scene).</summary>
        public static GameObject Load(string file)
        {
            GameObject root = null;
            var stack = new List<GameObject>();
            var fields = new List<(Component component, string field, string value, int line)>();
            var declared = new HashSet<Component>();
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                string text = line.TrimStart(' ');
                if (text.Length == 0 || text[0] == '#') continue;
                int level = (line.Length - text.Length) / 2;
                List<string> tokens = Tokens(text, file, n);
                if (text[0] == '+')
                {
                    if (level < 1 || level > stack.Count) throw Error(file, n, "a component needs an object one level up");
                    GameObject owner = stack[level - 1];
                    Type type = FindType(tokens[0].Substring(1)) ?? throw Error(file, n, "no class " + tokens[0].Substring(1));
                    // One the object already holds (its Transform, or one a RequireComponent added) is taken once.
                    Component c = owner.GetComponents(type).FirstOrDefault(have => have.GetType() == type && !declared.Contains(have)) ?? owner.AddComponent(type);
                    declared.Add(c);
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        (string key, string value) = Pair(tokens[i], file, n);
                        fields.Add((c, key, value, n));
                    }
                    continue;
                }
                if (level > stack.Count || (level == 0 && root != null)) throw Error(file, n, "an object out of place");
                GameObject go = GameObject.CreateAsset(Unquote(tokens[0]));
                if (level == 0) root = go;
                else
                {
                    go.transform.parent = stack[level - 1].transform;
                    go.transform.localPosition = Vector3.zero;     // a prefab's child stands where its flags say, else at its parent
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                }
                stack.RemoveRange(level, stack.Count - level);
                stack.Add(go);
                for (int i = 1; i < tokens.Count; i++)
                {
                    if (tokens[i] == "inactive") { go.SetActive(false); continue; }
                    (string key, string value) = Pair(tokens[i], file, n);
                    switch (key)
                    {
                        case "pos": go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), root); break;
                        case "rot": go.transform.localEulerAngles = (Vector3)Convert(value, typeof(Vector3), root); break;
                        case "scale": go.transform.localScale = (Vector3)Convert(value, typeof(Vector3), root); break;
                        case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); break;
                        default: throw Error(file, n, "unknown flag " + key);
                    }
                }
            }
            if (root == null) throw Error(file, 0, "no object");
            foreach (var f in fields)
            {
                try
                {
                    Set(f.component, f.field, f.value, root);
                }
                catch (Exception e) when (!(e is InvalidDataException))
                {
                    throw Error(file, f.line, f.field + ": " + e.Message);
                }
            }
            root.name = Path.GetFileNameWithoutExtension(file);
            return root;
        }

        private static Exception Error(string file, int line, string what)
        {
            return new InvalidDataException(file + ":" + (line + 1) + ": " + what);
        }

        /// <summary>A class by its name, from any loaded assembly (the game, NGUI, the engine).</summary>
        private static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type known)) return known;
            Type found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
            }
            if (found == null)
            {
                // An assembly the program references but has not used yet (NGUI before any of its
                // classes ran) is not loaded: load them first.
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                        try { Assembly.Load(r); } catch (Exception) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                    if (found != null) break;
                }
            }
            if (found != null) s_Types[name] = found;
            return found;
        }

        /// <summary>A line's tokens, split at spaces outside quotes, brackets and parentheses.</summary>
        private static List<string> Tokens(string text, string file, int line)
        {
            var tokens = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    sb.Append(ch);
                    if (ch == '\\' && i + 1 < text.Length) sb.Append(text[++i]);
                    else if (ch == '"') quoted = false;
                    continue;
                }
                if (ch == '"') quoted = true;
                else if (ch == '(' || ch == '[' || ch == '{') depth++;
                else if (ch == ')' || ch == ']' || ch == '}') depth--;
                else if (ch == '#' && depth == 0 && sb.Length == 0) break;
                if (ch == ' ' && depth == 0)
                {
                    if (sb.Length > 0) tokens.Add(sb.ToString());
                    sb.Clear();
                    continue;
                }
                sb.Append(ch);
            }
            if (quoted || depth != 0) throw Error(file, line, "unclosed quote or bracket");
            if (sb.Length > 0) tokens.Add(sb.ToString());
            return tokens;
        }

        private static (string, string) Pair(string token, string file, int line)
        {
            int eq = token.IndexOf('=');
            if (eq <= 0) throw Error(file, line, "expected name=value: " + token);
            return (token.Substring(0, eq), token.Substring(eq + 1));
        }

        private static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"') return s;
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1) i++;
                sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>Sets a field or property declared on the component's class or a base.</summary>
        private static void Set(Component c, string name, string value, GameObject root)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, root)); return; }
            }
            throw new MissingMemberException(c.GetType().Name + " has no field " + name);
        }

        /// <summary>A value of the type from its text.</summary>
        private static object Convert(string text, Type type, GameObject root)
        {
            text = text.Trim();
            if (text == "null") return null;
            if (text.StartsWith("[", StringComparison.Ordinal))
            {
                bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                Type element = type.IsArray ? type.GetElementType() : isList ? type.GetGenericArguments()[0] : throw new InvalidCastException("not a list: " + type.Name);
                List<string> items = SplitTop(text.Substring(1, text.Length - 2));
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], element, root), i);
                if (type.IsArray) return array;
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in array) list.Add(o);
                return list;
            }
            if (text.StartsWith("@", StringComparison.Ordinal)) return Reference(text.Substring(1), type, root);
            if (text.StartsWith("{", StringComparison.Ordinal))
            {
                object value = Activator.CreateInstance(type, true);
                foreach (string item in SplitTop(text.Substring(1, text.Length - 2)))
                {
                    int eq = item.IndexOf('=');
                    string name = item.Substring(0, eq).Trim();
                    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                    FieldInfo f = type.GetField(name, any);
                    PropertyInfo p = f == null ? type.GetProperty(name, any) : null;
                    if (f == null && p == null) throw new MissingMemberException(type.Name + " has no field " + name);
                    if (f != null) f.SetValue(value, Convert(item.Substring(eq + 1), f.FieldType, root));
                    else p.SetValue(value, Convert(item.Substring(eq + 1), p.PropertyType, root));
                }
                return value;
            }
            if (text.StartsWith("(", StringComparison.Ordinal))
            {
                List<string> parts = SplitTop(text.Substring(1, text.Length - 2));
                float[] v = new float[4];
                for (int i = 0; i < parts.Count && i < 4; i++) v[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                if (type == typeof(Vector4)) return new Vector4(v[0], v[1], v[2], v[3]);
                if (type == typeof(Color)) return new Color(v[0], v[1], v[2], parts.Count > 3 ? v[3] : 1f);
                if (type == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
                if (type == typeof(Quaternion)) return new Quaternion(v[0], v[1], v[2], v[3]);
                throw new InvalidCastException("no vector form for " + type.Name);
            }
            if (text.StartsWith("\"", StringComparison.Ordinal))
            {
                string s = Unquote(text);
                if (type == typeof(string) || type == typeof(object)) return s;
                // An asset of the engine's (a material, a texture, another prefab's component): loaded from Resources by its path.
                if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(s, type);
                throw new InvalidCastException("a string for " + type.Name);
            }
            if (type.IsEnum) return Enum.Parse(type, text.Replace('|', ','));
            if (type == typeof(string)) return text;
            return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        /// <summary>Splits a list's inside at its top-level commas.</summary>
        private static List<string> SplitTop(string inside)
        {
            var items = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char ch in inside)
            {
                if (ch == '"') quoted = !quoted;
                else if (!quoted && (ch == '(' || ch == '[' || ch == '{')) depth++;
                else if (!quoted && (ch == ')' || ch == ']' || ch == '}')) depth--;
                if (ch == ',' && depth == 0 && !quoted) { items.Add(sb.ToString().Trim()); sb.Clear(); continue; }
                sb.Append(ch);
            }
            if (sb.ToString().Trim().Length > 0 || items.Count > 0) items.Add(sb.ToString().Trim());
            return items;
        }

        /// <summary>The object at the path from the root, as the field's type asks.</summary>
        private static Object Reference(string path, Type type, GameObject root)
        {
            Transform at = root.transform;
            if (path != ".")
                foreach (string name in path.Split('/'))
                {
                    Transform next = null;
                    foreach (Transform child in at)
                        if (child.name == name) { next = child; break; }
                    at = next ?? throw new KeyNotFoundException("no object " + path);
                }
            if (type == typeof(GameObject) || type == typeof(Object)) return at.gameObject;
            if (type == typeof(Transform)) return at;
            return at.GetComponent(type) ?? throw new KeyNotFoundException("no " + type.Name + " on " + path);
        }
    }
}
