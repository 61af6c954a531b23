/*
 * Extension helpers for Unity objects: bulk activation that tolerates null entries, child
 * destruction and iteration, random picks and in-place shuffling, bounds-checked indexing, prefab
 * instantiation under a parent, and colour channel edits. Component activation goes through the
 * owning GameObject. Random picks use Random.Range with int bounds, whose upper bound is
 * exclusive, so every drawn index falls in range.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UnityExtension
{
    public static void SetActive(this GameObject[] objects, bool active)
    {
        foreach (GameObject e in objects)
        {
            if (e != null) e.SetActive(active);
        }
    }

    public static void SetActive(this MonoBehaviour[] objects, bool active)
    {
        foreach (MonoBehaviour e in objects)
        {
            // Resolves to the Component overload below, which toggles the owning GameObject.
            if (e != null) e.SetActive(active);
        }
    }

    public static void SetActive(this Component[] objects, bool active)
    {
        foreach (Component e in objects)
        {
            if (e != null) e.SetActive(active);
        }
    }

    public static void SetActive(this Component obj, bool active)
    {
        obj.gameObject.SetActive(active);
    }

    public static bool GetActive(this Component obj)
    {
        // Reports the GameObject's own flag, which stays true even while a parent is inactive.
        return obj.gameObject.activeSelf;
    }

    public static void DestroyAllChildren(this Transform obj)
    {
        // Walks backwards because unparenting removes the child from obj at once and shifts later
        // indices; Destroy itself is deferred, so without unparenting childCount would not drop
        // this frame.
        for (int i = obj.childCount - 1; i >= 0; --i)
        {
            Transform child = obj.GetChild(i);
            if (child == null) continue;
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static int RandomIndex(this object[] list)
    {
        return Random.Range(0, list.Length);
    }

    public static int RandomIndex<T>(this List<T> list)
    {
        return Random.Range(0, list.Count);
    }

    public static T RandomItem<T>(this T[] list)
    {
        // Null or empty input returns default(T): null for reference types and zero for numbers.
        if (list == null || list.Length == 0) return default(T);

        return list[Random.Range(0, list.Length)];
    }

    public static T RandomItem<T>(this List<T> list)
    {
        if (list == null || list.Count == 0) return default(T);

        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Puts the items in a random order, in place.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        // This is a Fisher-Yates shuffle. j is drawn from 0 to i inclusive, since the int Range
        // excludes i + 1, so an item may stay in place.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static T GetItemOrNull<T>(this T[] list, int index)
    {
        // For value types the fallback is default(T), such as 0, not null.
        if (list == null || list.Length == 0 || index < 0 || index >= list.Length) return default(T);

        return list[index];
    }

    public static T GetItemOrNull<T>(this List<T> list, int index)
    {
        if (list == null || list.Count == 0 || index < 0 || index >= list.Count) return default(T);

        return list[index];
    }

    public static GameObject AddPrefab(this GameObject parent, GameObject prefab)
    {
        // With a null parent the clone keeps the pose from Instantiate; otherwise its local
        // transform is reset and it takes the parent's layer.
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            go.layer = parent.layer;
        }

        return go;
    }

    public static GameObject Create(this GameObject prefab, GameObject parent)
    {
        return Create(prefab, Vector3.zero, parent);
    }

    public static GameObject Create(this GameObject prefab, Vector3 localPosition)
    {
        return Create(prefab, localPosition, null);
    }

    public static GameObject Create(this GameObject prefab, Vector3 localPosition, GameObject parent)
    {
        // Example: localPosition (1,0,0) with the prefab at (0,2,0) puts the clone at (1,2,0)
        // relative to parent, or in world space when there is no parent.
        GameObject go = Object.Instantiate(prefab, localPosition, Quaternion.identity);
        if (go != null)
        {
            Transform t = go.transform;
            Transform pt = prefab.transform;

            // These are set before parenting, and parenting keeps the local pose, so the offset plus
            // the prefab's position is relative to parent.
            t.localPosition = localPosition + pt.localPosition;
            t.localRotation = pt.localRotation;
            t.localScale = pt.localScale;

            if (parent != null)
            {
                t.SetParent(parent.transform, false);
                go.layer = parent.layer;
            }
        }

        return go;
    }

    //
    // Color
    //
    public static Color New(this Color color, float? r, float? g, float? b, float? a)
    {
        // A null argument keeps that channel; values are not clamped, unlike the alpha-only
        // overloads below.
        if (r.HasValue) color.r = r.Value;
        if (g.HasValue) color.g = g.Value;
        if (b.HasValue) color.b = b.Value;
        if (a.HasValue) color.a = a.Value;

        return color;
    }

    public static Color New(this Color color, float a)
    {
        color.a = Mathf.Clamp(a, 0f, 1f);
        return color;
    }

    public static Color Add(this Color color, float a)
    {
        // Adds to alpha and clamps: 0.8 plus 0.5 gives 1, and 0.2 minus 0.5 gives 0.
        color.a = Mathf.Clamp(color.a + a, 0f, 1f);
        return color;
    }

    //
    // Transform
    //
    public static void ExEachChild(this Transform tr, System.Action<Transform> func)
    {
        for (int i = 0; i < tr.childCount; i++)
            func(tr.GetChild(i));
    }

    public static void ExEachChild(this GameObject obj, System.Action<GameObject> func)
    {
        Transform tr = obj.transform;
        for (int i = 0; i < tr.childCount; i++)
            func(tr.GetChild(i).gameObject);
    }

    public static void ExEachChild<T>(this Transform tr, System.Action<T> func) where T : Component
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform c = tr.GetChild(i);
            // GetComponent gives null for a child without a T, and func is still called with it.
            T v = c.GetComponent<T>();

            func(v);
        }
    }
}
