// Stand-in for Unity's Resources folder: src/Resources is copied beside the program. A .csv/.txt
// file loads as a TextAsset; a .json file loads as a ScriptableObject (its fields) or as a prefab
// (a template object tree) by the type asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = Activator.CreateInstance<T>();
            Serialization.FillDefaults(so);
            return so;
        }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = path + "|" + systemTypeInstance.Name;
            Object found;
            if (_cache.TryGetValue(key, out found)) return found;
            var file = Path.Combine(Root, path);
            if (!typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !typeof(Component).IsAssignableFrom(systemTypeInstance)
                && systemTypeInstance != typeof(GameObject))
            {
                foreach (var ext in new[] { ".csv", ".txt", ".bytes" })
                    if (File.Exists(file + ext)) found = new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
            }
            if (found == null && File.Exists(file + ".json"))
            {
                var json = JObject.Parse(File.ReadAllText(file + ".json"));
                if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
                {
                    var so = (ScriptableObject)Activator.CreateInstance(systemTypeInstance, true);
                    so.name = Path.GetFileName(path);
                    Prefab.SetFields(so, json, null);
                    Serialization.FillDefaults(so);
                    found = so;
                }
                else
                {
                    var root = Prefab.Build(json);
                    found = systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)
                        ? root : root.GetComponent(systemTypeInstance);
                }
            }
            _cache[key] = found;
            return found;
        }
    }

    /// <summary>Builds a template tree from a prefab written as
    /// { "name", "active", "components": [ { "type", "fields" } ], "children": [..] }.
    /// A field value is a number, string, bool, enum name, array, object, "#RRGGBB[AA]" colour,
    /// "@path/below:Type" reference inside the prefab ("@." is its root) or "$path" asset.</summary>
    internal static class Prefab
    {
        static Dictionary<string, Type> _types;

        internal static GameObject Build(JObject json)
        {
            var wasBuilding = Scene.BuildingTemplate;
            Scene.BuildingTemplate = true;
            try
            {
                var pending = new List<KeyValuePair<object, JObject>>();
                var root = Create(json, null, pending);
                foreach (var p in pending) SetFields(p.Key, p.Value, root);
                foreach (var go in Scene.Subtree(root))
                    foreach (var c in go.Components.ToArray()) Serialization.FillDefaults(c);
                return root;
            }
            finally { Scene.BuildingTemplate = wasBuilding; }
        }

        static GameObject Create(JObject json, Transform parent, List<KeyValuePair<object, JObject>> pending)
        {
            var go = new GameObject((string)json["name"] ?? "GameObject");
            if (parent != null) go.transform.SetParent(parent, false);
            if (json["active"] != null && !(bool)json["active"]) go.SetActive(false);
            foreach (JObject entry in (JArray)json["components"] ?? new JArray())
            {
                var type = FindType((string)entry["type"]);
                var fields = (JObject)entry["fields"] ?? new JObject();
                if (type == typeof(Transform)) { pending.Add(new KeyValuePair<object, JObject>(go.transform, fields)); continue; }
                var c = (Component)Activator.CreateInstance(type, true);
                c.Owner = go;
                go.Components.Add(c);
                if (entry["enabled"] != null)
                {
                    if (c is Behaviour) ((Behaviour)c).enabled = (bool)entry["enabled"];
                    if (c is Collider) ((Collider)c).enabled = (bool)entry["enabled"];
                }
                pending.Add(new KeyValuePair<object, JObject>(c, fields));
            }
            foreach (JObject child in (JArray)json["children"] ?? new JArray()) Create(child, go.transform, pending);
            return go;
        }

        internal static Type FindType(string name)
        {
            if (_types == null)
            {
                _types = new Dictionary<string, Type>();
                foreach (var t in typeof(Object).Assembly.GetTypes())
                {
                    _types[t.FullName] = t;
                    _types[t.Name] = _types.ContainsKey(t.Name) && _types[t.Name] != t ? null : t;
                }
            }
            Type type;
            if (!_types.TryGetValue(name, out type) || type == null) throw new ArgumentException("Unknown or ambiguous type in a prefab: " + name);
            return type;
        }

        internal static void SetFields(object target, JObject fields, GameObject root)
        {
            var type = target.GetType();
            foreach (var prop in fields.Properties())
            {
                var f = type.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                for (var t = type.BaseType; f == null && t != null; t = t.BaseType)
                    f = t.GetField(prop.Name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (f == null) throw new ArgumentException("No field " + prop.Name + " on " + type.Name);
                f.SetValue(target, Value(prop.Value, f.FieldType, root));
            }
        }

        static readonly string[] _axes = { "x", "y", "z", "w" };
        static readonly string[] _channels = { "r", "g", "b", "a" };

        static object Value(JToken token, Type type, GameObject root)
        {
            if (token.Type == JTokenType.Null) return null;
            if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (int)token);
            if (token.Type == JTokenType.String)
            {
                var s = (string)token;
                if (typeof(Object).IsAssignableFrom(type) && s.StartsWith("@")) return Reference(root, s.Substring(1), type);
                if (typeof(Object).IsAssignableFrom(type) && s.StartsWith("$"))
                    return Resources.Load(s.Substring(s.StartsWith("$Resources/") ? 11 : 1), type);
                if (type == typeof(Color) && s.StartsWith("#"))
                {
                    Func<int, float> c = i => i + 2 <= s.Length ? Convert.ToInt32(s.Substring(i, 2), 16) / 255f : 1f;
                    return new Color(c(1), c(3), c(5), c(7));
                }
            }
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = ((JArray)token).Select(t => Value(t, element, root)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (token is JArray && type.IsValueType && !type.IsPrimitive)
            {
                var names = type == typeof(Color) ? _channels : _axes;
                var obj = new JObject();
                var arr = (JArray)token;
                for (int i = 0; i < arr.Count; i++) obj[names[i]] = arr[i];
                token = obj;
            }
            if (token is JObject)
            {
                var value = Activator.CreateInstance(type, true);
                if (type == typeof(Color)) value = Color.white;
                if (type == typeof(Vector3) && token["z"] == null) value = Vector3.zero;
                SetFields(value, (JObject)token, root);
                return value;
            }
            return token.ToObject(type);
        }

        /// <summary>"path/below/root[:Type]", "." for the root itself.</summary>
        static object Reference(GameObject root, string reference, Type fieldType)
        {
            var parts = reference.Split(':');
            var t = parts[0] == "." ? root.transform : root.transform.Find(parts[0]);
            if (t == null) throw new ArgumentException("No object at @" + reference + " in prefab " + root.name);
            if (parts.Length > 1) return t.gameObject.GetComponent(FindType(parts[1]));
            if (fieldType == typeof(GameObject) || fieldType == typeof(Object)) return t.gameObject;
            var c = t.gameObject.GetComponent(fieldType);
            if (c == null) throw new ArgumentException("No " + fieldType.Name + " at @" + reference + " in prefab " + root.name);
            return c;
        }
    }
}
