// Stand-in for NGUI's input pieces: UICamera (the last tap, set by the host), UIEventListener
// (delegates raised by the OnClick/OnDrag messages of a tap), and UIButton with EventDelegate,
// through which a prefab wires a tap or the end of a sequence to a public handler.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static Vector2 lastEventPosition { get; set; }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    /// <summary>The object's listener, added the first time.</summary>
    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>Runs its onClick list when tapped.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>A method on a target component, with parameters that are objects or one of their
/// fields, read when it runs.</summary>
[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public object Value(Type type)
        {
            object value = obj;
            if (!string.IsNullOrEmpty(field))
            {
                var t = obj.GetType();
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                value = f != null ? f.GetValue(obj) : t.GetProperty(field).GetValue(obj, null);
            }
            if (value is Component && type == typeof(GameObject)) return ((Component)value).gameObject;
            if (value is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)value).GetComponent(type);
            return value;
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        var args = parameters ?? new Parameter[0];
        MethodInfo method = null;
        foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            if (m.Name == methodName && m.GetParameters().Length == args.Length) method = m;
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
            return;
        }
        var types = method.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++) values[i] = args[i].Value(types[i].ParameterType);
        try { method.Invoke(target, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
}
