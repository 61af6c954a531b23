// Stand-in for Unity's player loop: the scene's roots, messages found by name, the frame step in
// simulated time, coroutines and the end-of-frame destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static bool BuildingTemplate;
        internal static event Action FrameUpdate;
        static List<Action> _nextFrame = new List<Action>();

        /// <summary>Runs the action at the start of the next frame, as an answer that takes a frame.</summary>
        internal static void NextFrame(Action action) { _nextFrame.Add(action); }
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.Children.ToArray())
                foreach (var go in Subtree(child.gameObject)) yield return go;
        }

        static List<GameObject> _objects;
        static List<MonoBehaviour> _behaviours;

        /// <summary>Called when objects or components come, go or move: the lists are made again.</summary>
        internal static void Changed() { _objects = null; _behaviours = null; }

        /// <summary>Every scene object in hierarchy order, a list that is not changed afterwards.</summary>
        internal static List<GameObject> AllObjects()
        {
            if (_objects != null) return _objects;
            var list = new List<GameObject>();
            foreach (var root in Roots.ToArray()) list.AddRange(Subtree(root));
            return _objects = list;
        }

        static List<MonoBehaviour> AllBehaviours()
        {
            return _behaviours ?? (_behaviours = Behaviours(AllObjects()));
        }

        internal static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects)
                foreach (var c in go.Components.ToArray())
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static string PathOf(GameObject go)
        {
            var parent = go.transform.parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        /// <summary>The named message method with no parameter or one, the most derived first,
        /// public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!_methods.TryGetValue(type, out byName)) _methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
                }
                if (found != null) break;
            }
            byName[name] = found;
            return found;
        }

        /// <summary>Calls the message on one behaviour; an exception is logged, as Unity does.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                // The return value is dropped, so a Start declared as IEnumerator does not run as
                // a coroutine here, while Unity starts it as one.
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            var any = false;
            foreach (var c in go.Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.IsDestroyed && Call(mb, name, arg)) any = true;
            }
            return any;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.EnableSent && !mb.IsDestroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.EnableSent = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.EnableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject root)
        {
            foreach (var mb in Behaviours(Subtree(root)))
                if (!mb.IsDestroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>OnDisable for those that had OnEnable; their coroutines stop.</summary>
        internal static void Deactivate(GameObject root)
        {
            foreach (var mb in Behaviours(Subtree(root)))
            {
                if (mb.gameObject.activeInHierarchy) continue;
                mb.StopAllCoroutines();
                if (mb.EnableSent) Disable(mb);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                var objects = new List<GameObject>(Subtree(go));
                if (go.activeInHierarchy) go.SetActive(false);
                foreach (var mb in Behaviours(objects))
                {
                    mb.StopAllCoroutines();
                    if (mb.Awoken) Call(mb, "OnDestroy");
                }
                if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
                Roots.Remove(go);
                Changed();
                foreach (var o in objects)
                {
                    o.IsDestroyed = true;
                    foreach (var c in o.Components) c.IsDestroyed = true;
                }
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                var mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                    if (mb.EnableSent) Disable(mb);
                    if (mb.Awoken) Call(mb, "OnDestroy");
                }
                comp.gameObject.Components.Remove(comp);
                Changed();
            }
            obj.IsDestroyed = true;
        }

        /// <summary>One frame: Start, Update, coroutines, tweens and animations, LateUpdate, the
        /// end-of-frame waits, then what was destroyed during the frame.</summary>
        internal static void Step()
        {
            Time.Advance();
            var answers = _nextFrame;
            _nextFrame = new List<Action>();
            foreach (var answer in answers) answer();
            foreach (var mb in AllBehaviours())
            {
                if (!mb.Started && mb.Awoken && mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.Started = true;
                    Call(mb, "Start");
                }
            }
            RunMessage("Update");
            RunCoroutines(false);
            if (FrameUpdate != null) FrameUpdate();
            RunMessage("LateUpdate");
            Input.EndFrame();
            RunCoroutines(true);
            foreach (var obj in _destroyQueue.ToArray())
                if (!obj.IsDestroyed) DestroyNow(obj);
            _destroyQueue.Clear();
        }

        static void RunMessage(string name)
        {
            foreach (var mb in AllBehaviours())
                if (mb.Started && mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy) Call(mb, name);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var mb in AllBehaviours())
                if (mb.Coroutines.Count > 0)
                    foreach (var co in mb.Coroutines.ToArray())
                        if (co.Ready(endOfFrame)) co.Step();
        }

        /// <summary>Sends OnApplicationQuit to every behaviour.</summary>
        internal static void Quit()
        {
            foreach (var mb in Behaviours(AllObjects())) Call(mb, "OnApplicationQuit");
        }

        /// <summary>Forgets every object, for a fresh start in the same process.</summary>
        internal static void Clear()
        {
            foreach (var root in Roots.ToArray()) DestroyNow(root);
            Roots.Clear();
            Changed();
            _destroyQueue.Clear();
            _nextFrame.Clear();
        }
    }
}
