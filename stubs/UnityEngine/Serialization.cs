// Stand-in for Unity's serialization: which fields a component keeps, the values Unity gives
// them (never-null arrays, lists, strings and [Serializable] classes; blank placeholders for engine
// references left empty), and Instantiate's deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public fields and [SerializeField] ones, of this class and its bases.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (_fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t.Assembly == typeof(Object).Assembly
                 && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            _fields[type] = list;
            return list;
        }

        internal static bool IsSerializable(Type t)
        {
            // Arrays and lists nest here, so int[][] or a list of lists passes; Unity does not
            // serialize a container held directly inside another container.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !(t.IsGenericType);
        }

        /// <summary>The engine and NGUI types that get a blank placeholder when left empty.</summary>
        static Type PlaceholderType(Type t)
        {
            if (t == typeof(UIRect)) return typeof(UIWidget);
            if (t == typeof(UIBasicSprite)) return typeof(UISprite);
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t.IsAbstract) return null;
            if (t == typeof(GameObject) || t.Namespace == "UnityEngine" && typeof(Component).IsAssignableFrom(t)) return t;
            if (typeof(UIRect).IsAssignableFrom(t) || t == typeof(UIProgressBar) || t == typeof(UIAtlas)) return t;
            return null;
        }

        /// <summary>The engine's and NGUI's own components leave their references as they are.</summary>
        static bool IsOutsideType(Type t)
        {
            return t.Namespace == "UnityEngine" || PlaceholderType(t) != null || t == typeof(UIRect) || t == typeof(UIBasicSprite);
        }

        static Object BlankAsset(Type t)
        {
            if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1);
            if (t == typeof(Material) || t == typeof(AudioClip) || t == typeof(RenderTexture)) return (Object)Activator.CreateInstance(t);
            return null;
        }

        /// <summary>Gives empty serialized fields the values Unity gives them.</summary>
        internal static void FillDefaults(object target)
        {
            foreach (var f in Fields(target.GetType()))
            {
                var value = f.GetValue(target);
                if (value is Object ? !Object.IsNull((Object)value) : value != null)
                {
                    if (IsPlainClass(f.FieldType)) FillDefaults(value);
                    continue;
                }
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsPlainClass(t))
                {
                    var inner = Activator.CreateInstance(t, true);
                    FillDefaults(inner);
                    f.SetValue(target, inner);
                }
                else if (target is Component && typeof(Object).IsAssignableFrom(t) && !IsOutsideType(f.DeclaringType))
                {
                    var asset = BlankAsset(t);
                    if (asset != null) { f.SetValue(target, asset); continue; }
                    var kind = PlaceholderType(t);
                    if (kind == null) continue;
                    var owner = ((Component)target).gameObject;
                    var child = new GameObject(f.Name);
                    child.IsTemplate = owner.IsTemplate;
                    child.transform.SetParent(owner.transform, false);
                    f.SetValue(target, kind == typeof(GameObject) ? (object)child
                        : kind == typeof(Transform) ? child.transform : child.AddComponent(kind));
                }
            }
        }

        /// <summary>Clones the object's whole tree with its serialized values; references inside the
        /// tree point at the clone. The clone wakes up at once when it is active.</summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map)
            {
                var c = pair.Key as Component;
                if (c == null || c is Transform) continue;
                foreach (var f in Fields(c.GetType())) f.SetValue(pair.Value, Copy(f.GetValue(c), f.FieldType, map));
            }
            foreach (var clone in map.Values)
                if (clone is GameObject) ((GameObject)clone).IsTemplate = false;
            if (parent != null) copy.transform.SetParent(parent, false);
            else Scene.Roots.Add(copy);
            Scene.Changed();
            if (copy.activeInHierarchy) Scene.Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var wasBuilding = Scene.BuildingTemplate;
            Scene.BuildingTemplate = true;
            var copy = new GameObject(source.name);
            Scene.BuildingTemplate = wasBuilding;
            if (!source.activeSelf) copy.SetActive(false);
            copy.layer = source.layer;
            map[source] = copy;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source.transform] = t;
            foreach (var c in source.Components)
            {
                if (c is Transform || c.IsDestroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Owner = copy;
                if (c is Behaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
                if (c is Collider) ((Collider)cc).enabled = ((Collider)c).enabled;
                copy.Components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.Children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(t, false);
            }
            return copy;
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null)
            {
                var element = type.GetElementType();
                var result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), element, map), i);
                return result;
            }
            var list = value as IList;
            if (list != null && type.IsGenericType)
            {
                var element = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (var item in list) result.Add(Copy(item, element, map));
                return result;
            }
            var vt = value.GetType();
            if (vt.IsValueType || vt == typeof(string) || !vt.IsDefined(typeof(SerializableAttribute), false))
                return value;
            // The clone takes the value's own runtime type, so a derived class stored in a field
            // typed as its base keeps its derived fields. Unity's serializer writes only the
            // declared type's fields, without polymorphism.
            var clone = Activator.CreateInstance(vt, true);
            foreach (var f in Fields(vt)) f.SetValue(clone, Copy(f.GetValue(value), f.FieldType, map));
            return clone;
        }
    }
}
