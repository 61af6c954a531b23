// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): objects in a scene tree, the messages Unity sends them, Unity's fake null.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool IsDestroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serialization.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original);
            var t = clone is GameObject ? ((GameObject)(Object)clone).transform : ((Component)(Object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        /// <summary>Destroyed at the end of the frame; the object is gone from then on.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Scene.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Scene.DestroyNow(obj);
        }

        /// <summary>The first active one in hierarchy order, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Scene.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.Components)
                    if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled)) return (T)(Object)c;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        /// <summary>
        /// This returns the owner even after the component is destroyed, and transform below does
        /// the same. Unity throws a MissingReferenceException when gameObject or transform is read
        /// from a destroyed component.
        /// </summary>
        public GameObject gameObject { get { return Owner; } }
        public Transform transform { get { return Owner.transform; } }
        public override string name { get { return Owner.name; } set { Owner.name = value; } }

        public T GetComponent<T>() { return Owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return Owner.GetComponent(type); }
        public T GetComponentInChildren<T>() { return Owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return Owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return Owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return Owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { Owner.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Turning a behaviour on or off on an active object runs its OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && !IsDestroyed && Owner.activeInHierarchy && mb.Awoken)
                {
                    if (value) Scene.Enable(mb); else Scene.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken, Started, EnableSent;
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield, then once a frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Owner.activeInHierarchy)
            {
                // The stub logs this as a warning, while Unity logs it as an error.
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Coroutines.ToArray())
                if (co.Routine == routine) co.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Coroutines.ToArray()) co.Stop();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _resumeAt;
        private bool _endOfFrame;
        private Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            Owner.Coroutines.Remove(this);
        }

        /// <summary>True when it may go on now; endOfFrame tells which point of the frame this is.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (Done) return false;
            if (_waitFor != null) return !_waitFor.Done ? false : !endOfFrame;
            if (_endOfFrame) return endOfFrame;
            return !endOfFrame && Time.time >= _resumeAt;
        }

        internal void Step()
        {
            _waitFor = null;
            _endOfFrame = false;
            _resumeAt = 0;
            while (!Done && _stack.Count > 0)
            {
                var top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (Done) return;
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator)
                {
                    _stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds) _resumeAt = Time.time + ((WaitForSeconds)current).Seconds;
                else if (current is WaitForEndOfFrame) _endOfFrame = true;
                else if (current is Coroutine) _waitFor = (Coroutine)current;
                else _resumeAt = Time.time + Time.deltaTime * 0.5f;
                return;
            }
            Stop();
        }
    }
}
