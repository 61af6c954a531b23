// Stand-in for Unity's GameObject and Transform: the scene tree, activation and component search.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        /// <summary>Part of a loaded prefab: a template that gets no messages until instantiated.</summary>
        internal bool IsTemplate;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            IsTemplate = Scene.BuildingTemplate;
            _transform = new Transform { Owner = this };
            Components.Add(_transform);
            if (!IsTemplate) Scene.Roots.Add(this);
            Scene.Changed();
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || IsDestroyed) return false;
                var parent = _transform.parent;
                return parent == null ? !IsTemplate : parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable on the subtree at once when that changes it.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = activeInHierarchy;
            _activeSelf = value;
            var after = activeInHierarchy;
            if (before == after) return;
            if (after) Scene.Activate(this); else Scene.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.Owner = this;
            Components.Add(c);
            Scene.Changed();
            Serialization.FillDefaults(c);
            var mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy) Scene.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components) if (c is T && !c.IsDestroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in Components) if (type.IsInstanceOfType(c) && !c.IsDestroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>This object and its subtree, depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var go in Scene.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy && !IsTemplate) continue;
                foreach (var c in go.Components) if (c is T && !c.IsDestroyed) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Each object up the chain is searched whether it is active or not. Unity's
        /// GetComponentInParent without includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            if (!Scene.Send(this, methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active object by name, or by a path of names from a root.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Scene.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/") ? Scene.PathOf(go).EndsWith(name) : go.name == name) return go;
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves the object under another; activation follows the new parent at once.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            var go = gameObject;
            var wasActive = go.activeInHierarchy;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (_parent != null) _parent.Children.Remove(this);
            else Scene.Roots.Remove(go);
            _parent = parent;
            if (parent != null) parent.Children.Add(this);
            else if (!go.IsTemplate) Scene.Roots.Add(go);
            Scene.Changed();
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            var isActive = go.activeInHierarchy;
            if (isActive && !wasActive) Scene.Activate(go);
            else if (!isActive && wasActive) Scene.Deactivate(go);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set
            {
                var p = _parent == null ? Quaternion.identity : _parent.rotation;
                localRotation = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var r = rotation;
            var local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index) { return Children[index]; }

        /// <summary>A child by name, or by a path of names below this one.</summary>
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.Children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// This enumerates a copy of the children taken when the loop starts, so a child that is
        /// reparented or destroyed inside a foreach does not change which children are visited.
        /// Unity's Transform enumerator reads the live child list by index, so there, detaching a
        /// child during the loop skips the one after it.
        /// </summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(Children).GetEnumerator(); }
    }
}
