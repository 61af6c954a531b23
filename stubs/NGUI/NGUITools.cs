// Stand-in for NGUI's NGUITools and NGUIMath helpers that the game calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, at its local origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

    public static GameObject GetRoot(GameObject go)
    {
        var t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }
}

public static class NGUIMath
{
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }

    /// <summary>The box around the active widgets below trans, in its local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        // Each widget counts as centred on its own position, with its width and height taken as
        // units of trans, whereas NGUI measures the widgets' corners, so pivot, scale and rotation
        // are ignored here.
        foreach (var w in trans.GetComponentsInChildren<UIWidget>())
        {
            var c = trans.InverseTransformPoint(w.transform.position);
            var lo = c - new Vector3(w.width, w.height) * 0.5f;
            var hi = c + new Vector3(w.width, w.height) * 0.5f;
            min = any ? new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y)) : lo;
            max = any ? new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y)) : hi;
            any = true;
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
