/*
 * Pools instances of Prefab created under Root, and treats any inactive instance as free. Generate
 * destroys the current items and builds Count fresh ones in ActiveState; Awake runs it when
 * GenerateWithStart is set. Get reuses the first inactive item or grows the list by one, and
 * HideAll frees everything by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    public GameObject Root;
    public GameObject Prefab;
    public int Count;
    public bool GenerateWithStart;
    public bool ActiveState;

    public List<GameObject> Items = new List<GameObject>();

    public void Awake()
    {
        if (GenerateWithStart)
        {
            Generate();
        }
    }

    public void Generate()
    {
        for (int i = 0; i < Items.Count; ++i)
        {
            Destroy(Items[i]);
        }

        Items.Clear();

        for (int i = 0; i < Count; ++i)
        {
            var item = NGUITools.AddChild(Root, Prefab);
            item.SetActive(ActiveState);
            Items.Add(item);
        }
    }

    public GameObject Get(bool active = false)
    {
        for (int i = 0; i < Items.Count; ++i)
        {
            // Get(false) leaves the item inactive, so it counts as free again until the caller
            // activates it.
            if (!Items[i].activeSelf)
            {
                Items[i].SetActive(active);
                return Items[i];
            }
        }

        Items.Add(NGUITools.AddChild(Root, Prefab));
        Items[Items.Count - 1].SetActive(active);
        return Items[Items.Count - 1];
    }

    public void HideAll()
    {
        for (int i = 0; i < Items.Count; ++i)
        {
            Items[i].SetActive(false);
        }
    }
}
