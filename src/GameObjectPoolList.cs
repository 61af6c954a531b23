/*
 * Picks one of several pools at random to supply an item, and hides items across all pools,
 * skipping null entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPoolList : MonoBehaviour
{
    public GameObjectPool[] List;

    public GameObject GetRandom(bool active = false)
    {
        return List[Random.Range(0, List.Length)].Get(active);
    }

    public void HideAll()
    {
        for (int i = 0; i < List.Length; ++i)
        {
            if (List[i] != null)
            {
                List[i].HideAll();
            }
        }
    }
}
