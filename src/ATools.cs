using UnityEngine;

public static class ATools
{
    /// <summary>
    /// Puts the object and everything below it on the layer.
    /// </summary>
    public static void ChangeChildLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
            ChangeChildLayer(child, layer);
    }
}
